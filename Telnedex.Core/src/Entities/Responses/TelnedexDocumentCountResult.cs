/*
 * Extends TelnedexResult with a 64-bit document count that defaults to zero.
 */
namespace Telnedex.Core.Entities.Responses;

public sealed class TelnedexDocumentCountResult : TelnedexResult
{
    public long DocumentCount { get; set; }
}
