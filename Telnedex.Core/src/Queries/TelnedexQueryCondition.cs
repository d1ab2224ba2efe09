/*
 * A query leaf that compares the data at Path by Operator, with SqlDataType and up to two operands
 * in Value and Value2. Its own And and Or lists let further conditions nest beneath it.
 */
namespace Telnedex.Core.Queries;

public sealed class TelnedexQueryCondition : ITelnedexQueryListItemBase
{
    public TelnedexQueryConditionList? And         { get; set; }
    public TelnedexQueryConditionList? Or          { get; set; }
    public string?                    Path        { get; set; }
    public string?                    SqlDataType { get; set; }
    public string?                    Operator    { get; set; }
    public object?                    Value       { get; set; }
    public object?                    Value2      { get; set; }
}
