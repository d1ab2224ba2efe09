namespace Telnedex.Core.Entities.Responses;

/// <summary>
/// Result carrying one service account in its listing shape.
/// </summary>
public sealed class TelnedexServiceAccountResult : TelnedexResult
{
    public ServiceAccountResponseDto? ServiceAccount { get; set; }
}
