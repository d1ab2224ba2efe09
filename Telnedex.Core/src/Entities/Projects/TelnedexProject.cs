using Telnedex.Core.Entities.Collections;

namespace Telnedex.Core.Entities.Projects;

/// <summary>
/// A project and the collections it holds.
/// </summary>
public sealed class TelnedexProject
{
    public string Name { get; set; } = string.Empty;
    public List<TelnedexCollection> Collections { get; set; } = [];
}
