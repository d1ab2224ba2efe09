/*
 * Holds native query and order-by text plus paging settings; by default it asks for page 1 with
 * int.MaxValue items per page.
 */
namespace Telnedex.Core.Entities.Requests;

public sealed class QueryRequest
{
    public string? NativeQuery { get; set; }
    public string? NativeOrderBy { get; set; }
    public int Page { get; set; } = 1;
    public long PerPage { get; set; } = int.MaxValue;
}
