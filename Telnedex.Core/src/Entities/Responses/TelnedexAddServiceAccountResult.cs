namespace Telnedex.Core.Entities.Responses;

/// <summary>
/// Result carrying a new service account or a renewed secret.
/// </summary>
public sealed class TelnedexAddServiceAccountResult : TelnedexResult
{
    public NewServiceAccountResponseDto? ServiceAccount { get; set; }
}
