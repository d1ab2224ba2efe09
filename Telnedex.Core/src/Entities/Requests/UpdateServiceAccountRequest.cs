/*
 * Input for updating a service account; Projects starts as an empty list, while Name starts null.
 */
namespace Telnedex.Core.Entities.Requests;

public sealed class UpdateServiceAccountRequest
{
    public string Name { get; set; }

    public bool IsAdmin { get; set; }
    public List<string> Projects { get; set; } = [];
}
