namespace Telnedex.Core.Entities.Lucene;

/// <summary>
/// A named Lucene index over the listed fields.
/// </summary>
public sealed class LuceneIndex
{
    public string? Name { get; set; }
    public List<LuceneIndexField> Fields { get; set; } = [];
}
