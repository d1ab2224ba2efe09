/*
 * A single sort key: a path plus a direction, which is ascending unless set.
 */
namespace Telnedex.Core.Queries;

public sealed class TelnedexOrderByCondition
{
    public string Path { get; set; } = String.Empty;
    public string Direction { get; set; } = TelnedexOrderByDirections.Ascending;
}
