/*
 * An ordered list of sort conditions, carried by TelnedexQueryRequest.OrderBy.
 */
namespace Telnedex.Core.Queries;

public sealed class TelnedexOrderByList : List<TelnedexOrderByCondition>
{
}
