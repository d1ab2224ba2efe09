namespace Telnedex.Core.Entities.Responses;

/// <summary>
/// Result carrying the documents a query found, as one JSON array.
/// </summary>
public sealed class TelnedexDocumentsResult : TelnedexResult
{
    public string? JsonDocuments { get; set; }
}
