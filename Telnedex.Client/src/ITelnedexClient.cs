/*
 * Defines the client surface: service objects for configuration, projects, collections, service
 * accounts and documents, the shared service settings, checks for authentication, token validity
 * and platform info, and disposal.
 */
using Telnedex.Client.ServiceObjects;
using Telnedex.Core.Entities.Responses;

namespace Telnedex.Client;

// Interface for Telnedex client.
public interface ITelnedexClient : IDisposable
{
    TelnedexConfigManagement Configuration { get; }
    TelnedexProjectManagement Projects { get; }
    TelnedexCollectionManagement Collections { get; }
    /// <summary>
    /// The service account object is built on the concrete TelnedexClient, not on this interface.
    /// </summary>
    TelnedexServiceAccountManagement ServiceAccounts { get; }
    TelnedexCollectionData Documents { get; }
    TelnedexServiceSettings TelnedexServiceSettings { get; }

    // Validate client
    ValueTask<TelnedexResult> AuthenticateAsync();

    // Validate access token
    ValueTask<TelnedexResult> TokenIsValidAsync();

    // Get platform information
    ValueTask<TelnedexPlatformInfoResult> GetPlatformInfoAsync();
}
