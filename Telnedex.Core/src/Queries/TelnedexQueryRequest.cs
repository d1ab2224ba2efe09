/*
 * A full search request: a structured query and sort list, or native text for each, plus paging.
 */
namespace Telnedex.Core.Queries;

public sealed class TelnedexQueryRequest
{
    public TelnedexQuery?      Query       { get; set; }
    public TelnedexOrderByList? OrderBy     { get; set; }
    public string?            NativeQuery { get; set; }
    public string?            NativeOrderBy { get; set; }
    /// <summary>
    /// Paging starts at page 1 with 25 items per page; TelnedexQueryRequestValidator rejects either
    /// value below 1.
    /// </summary>
    public int                Page        { get; set; } = 1;
    public int                PerPage     { get; set; } = 25;
}
