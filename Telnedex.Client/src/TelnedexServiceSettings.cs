namespace Telnedex.Client;

/// <summary>
/// Where the service is and which service account the client uses. AuthenticateAsync fills in
/// ServiceAccountToken, which every later call sends.
/// </summary>
public sealed class TelnedexServiceSettings
{
    public static int TimeoutSeconds { get; set; } = 30;

    public string Url { get; set; } = string.Empty;
    public string ServiceAccountId { get; set; } = string.Empty;
    public string ServiceAccountSecret { get; set; } = string.Empty;
    public string ServiceAccountToken { get; set; } = string.Empty;
}
