/*
 * Carries a service account's name, id, admin flag and project list, without the secret or TOTP
 * values.
 */
namespace Telnedex.Core.Entities.Responses;

public sealed class ServiceAccountResponseDto
{
    public string Name { get; set; }
    public string Id { get; set; }
    public bool IsAdmin { get; set; }
    public List<string> Projects { get; set; } = [];
}
