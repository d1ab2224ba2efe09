/*
 * The query root: an And list, an Or list and one single Condition, all nullable and unset by
 * default.
 */
namespace Telnedex.Core.Queries;

public sealed class TelnedexQuery
{
    public TelnedexQueryConditionList? And       { get; set; }
    public TelnedexQueryConditionList? Or        { get; set; }
    public TelnedexQueryCondition?     Condition { get; set; }
}
