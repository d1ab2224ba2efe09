/*
 * Operator strings that a TelnedexQueryCondition's Operator may hold, ranging from plain
 * comparisons to null tests, text matching and ranges.
 */
namespace Telnedex.Core.Queries;

public static class TelnedexQueryOperators
{
    public static readonly string Equal            = "=";
    public static readonly string NotEqual         = "<>";
    /// <summary>
    /// Several of these values contain spaces, so each operator must be treated as a whole phrase
    /// rather than a single token.
    /// </summary>
    public static readonly string IsNull           = "is null";
    public static readonly string IsNotNull        = "is not null";
    public static readonly string Contains         = "contains";
    public static readonly string StartsWith       = "starts with";
    public static readonly string EndsWith         = "ends with";
    /// <summary>
    /// Between is the only range operator here; it names two bounds, which match a condition's
    /// Value and Value2 pair.
    /// </summary>
    public static readonly string Between          = "between";
    public static readonly string LessThan         = "<";
    public static readonly string LessThanOrEqualTo = "<=";
    public static readonly string GreaterThan      = ">";
    public static readonly string GreaterThanOrEqualTo = ">=";
}
