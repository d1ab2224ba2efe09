/*
 * Holds a super-admin environment's name, id, secret and TOTP QR-code URL and text code, each
 * starting as an empty string, plus optional detail lines that start null.
 */
namespace Telnedex.Core.Entities.Configuration;

[Serializable]
public sealed class SuperAdminEnvironment
{
    public string Name { get; set; } = string.Empty;
    public string SuperAdminId { get; set; } = string.Empty;
    public string SuperAdminSecret { get; set; } = string.Empty;
    public string SuperAdminTotpQrCodeUrl { get; set; } = string.Empty;
    public string SuperAdminTotpTextCode { get; set; } = string.Empty;
    public List<string>? Details { get; set; }
}
