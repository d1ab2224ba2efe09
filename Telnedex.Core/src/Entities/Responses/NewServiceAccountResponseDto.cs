/*
 * Carries a service account's name, id and secret, an optional TOTP QR-code URL and text code, an
 * admin flag and a project list.
 */
namespace Telnedex.Core.Entities.Responses;

public sealed class NewServiceAccountResponseDto
{
    public string Name { get; set; }
    public string Id { get; set; }
    public string Secret { get; set; }
    public string? TotpQrCodeUrl { get; set; }
    public string? TotpTextCode { get; set; }
    public bool IsAdmin { get; set; }
    public List<string> Projects { get; set; } = [];
}
