namespace Telnedex.Core.Entities.Collections;

/// <summary>
/// A collection of documents and the computed columns indexed on it.
/// </summary>
public sealed class TelnedexCollection
{
    public string Name { get; set; } = string.Empty;
    public List<TelnedexComputedColumn> Indexes { get; set; } = [];
}
