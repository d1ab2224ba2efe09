namespace Telnedex.Core.Entities.Lucene;

/// <summary>
/// One indexed field: its name, one of LuceneIndexFieldTypes, and the JSON path it is read from.
/// </summary>
public sealed class LuceneIndexField
{
    public string Name { get; set; } = string.Empty;
    public string FieldType { get; set; } = LuceneIndexFieldTypes.StringField;
    public string JsonPath { get; set; } = string.Empty;
}
