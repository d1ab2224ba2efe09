namespace Telnedex.Core.Entities.Responses;

/// <summary>
/// Result carrying one document, or the JSON at a path in it, as JSON text.
/// </summary>
public sealed class TelnedexDocumentResult : TelnedexResult
{
    public string? JsonDocument { get; set; }
}
