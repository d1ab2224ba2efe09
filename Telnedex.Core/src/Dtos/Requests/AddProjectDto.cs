namespace Telnedex.Core.Dtos.Requests;

/// <summary>
/// Request to add a project by name.
/// </summary>
public sealed class AddProjectDto
{
    public string? Name { get; set; }
}
