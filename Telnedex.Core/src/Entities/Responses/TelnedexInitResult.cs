using Telnedex.Core.Entities.Configuration;

namespace Telnedex.Core.Entities.Responses;

/// <summary>
/// Result carrying the environments set up by initialization.
/// </summary>
public sealed class TelnedexInitResult : TelnedexResult
{
    public List<SuperAdminEnvironment> Environments { get; set; } = [];
}
