namespace Telnedex.Core.Entities.Responses;

/// <summary>
/// Result carrying the documents a full-text search found, as one JSON array.
/// </summary>
public sealed class TelnedexSearchResult : TelnedexResult
{
    public string? JsonDocuments { get; set; }
}
