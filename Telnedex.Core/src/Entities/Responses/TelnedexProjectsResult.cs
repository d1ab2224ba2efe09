using Telnedex.Core.Entities.Projects;

namespace Telnedex.Core.Entities.Responses;

/// <summary>
/// Result carrying a list of projects; the list starts empty, never null.
/// </summary>
public sealed class TelnedexProjectsResult : TelnedexResult
{
    public List<TelnedexProject> Projects { get; set; } = [];
}
