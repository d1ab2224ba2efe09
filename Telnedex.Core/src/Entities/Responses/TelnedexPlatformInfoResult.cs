namespace Telnedex.Core.Entities.Responses;

/// <summary>
/// Result carrying the service's version and the names of its environments.
/// </summary>
public sealed class TelnedexPlatformInfoResult : TelnedexResult
{
    public string? Version { get; set; }
    public List<string> Environments { get; set; } = [];
}
