/*
 * A mixed list that holds conditions and groups alike through their shared interface.
 */
namespace Telnedex.Core.Queries;

public sealed class TelnedexQueryConditionList : List<ITelnedexQueryListItemBase>
{
}
