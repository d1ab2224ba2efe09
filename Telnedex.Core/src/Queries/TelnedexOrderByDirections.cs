/*
 * Direction strings for sorting, used by TelnedexOrderByCondition, which defaults to the ascending
 * value.
 */
namespace Telnedex.Core.Queries;

public static class TelnedexOrderByDirections
{
    public static readonly string Ascending  = "asc";
    public static readonly string Descending = "desc";
}
