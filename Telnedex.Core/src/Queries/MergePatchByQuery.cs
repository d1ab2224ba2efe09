/*
 * Holds a query that selects targets together with a merge patch body of any shape.
 */
namespace Telnedex.Core.Queries;

public class MergePatchByQuery
{
    public TelnedexQuery Query      { get; set; } = new();
    public object?      MergePatch { get; set; }
}
