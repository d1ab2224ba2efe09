namespace Telnedex.Core.Entities.Authentication;

/// <summary>
/// A service account with its secret and TOTP code; Projects may hold "*" for every project.
/// </summary>
public sealed class TelnedexServiceAccount
{
    public string Id { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string Secret { get; set; } = string.Empty;
    public string? TotpTextCode { get; set; }
    public bool IsAdmin { get; set; }
    public List<string> Projects { get; set; } = [];
}
