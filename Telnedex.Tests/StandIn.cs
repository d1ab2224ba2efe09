using Microsoft.AspNetCore.Builder;
using Telnedex.Client;
using Telnedex.Core.Protos;
using TelnedexServer;

namespace Telnedex.Tests;

/// <summary>
/// One stand-in server on a free loopback port, shared by the tests of the "StandIn" collection.
/// </summary>
public sealed class StandInFixture : IAsyncLifetime
{
    private readonly WebApplication _app = TelnedexServerApp.Create(["--urls", "http://127.0.0.1:0"]);

    public string Url => _app.Urls.First();

    public Task InitializeAsync() => _app.StartAsync();

    public async Task DisposeAsync() => await _app.DisposeAsync();

    /// <summary>
    /// A client for the stand-in, initialized and authenticated as the Development super admin.
    /// </summary>
    public async Task<TelnedexClient> AdminClient()
    {
        var client = new TelnedexClient(new TelnedexServiceSettings { Url = Url });
        var init = await client.Configuration.InitializePlatformAsync(new InitializeGrpcRequest { DevInstanceName = "Development" });
        client.TelnedexServiceSettings.ServiceAccountId = init.Environments[0].SuperAdminId;
        client.TelnedexServiceSettings.ServiceAccountSecret = init.Environments[0].SuperAdminSecret;
        await client.AuthenticateAsync();
        return client;
    }
}

[CollectionDefinition("StandIn")]
public sealed class StandInCollection : ICollectionFixture<StandInFixture>;
