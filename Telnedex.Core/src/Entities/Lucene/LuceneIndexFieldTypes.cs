namespace Telnedex.Core.Entities.Lucene;

/// <summary>
/// The Lucene field type names an index field may have.
/// </summary>
public static class LuceneIndexFieldTypes
{
    public static readonly string DoubleField = "DoubleField";
    public static readonly string Int32Field  = "Int32Field";
    public static readonly string Int64Field  = "Int64Field";
    public static readonly string SingleField = "SingleField";
    public static readonly string StoredField = "StoredField";
    public static readonly string StringField = "StringField";
    public static readonly string TextField   = "TextField";
}
