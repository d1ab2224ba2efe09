/*
 * A pure grouping node with only And and Or lists and no comparison of its own.
 */
namespace Telnedex.Core.Queries;

public sealed class TelnedexQueryConditionGroup : ITelnedexQueryListItemBase
{
    public TelnedexQueryConditionList? And { get; set; }
    public TelnedexQueryConditionList? Or  { get; set; }
}
