using Telnedex.Core.Entities.Projects;

namespace Telnedex.Core.Entities.Responses;

/// <summary>
/// Result carrying one project; null when the call failed.
/// </summary>
public sealed class TelnedexProjectResult : TelnedexResult
{
    public TelnedexProject? Project { get; set; }
}
