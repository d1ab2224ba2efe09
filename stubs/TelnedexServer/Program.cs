// Stand-in for the Telnedex service: an in-memory gRPC server for running and testing the client.
using Microsoft.AspNetCore.Server.Kestrel.Core;

namespace TelnedexServer;

public static class TelnedexServerApp
{
    /// <summary>
    /// Builds the server from command-line arguments such as --urls http://127.0.0.1:5080; each
    /// instance has its own store.
    /// </summary>
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.WebHost.ConfigureKestrel(kestrel =>
            kestrel.ConfigureEndpointDefaults(endpoint => endpoint.Protocols = HttpProtocols.Http2));
        builder.Services.AddGrpc();
        builder.Services.AddSingleton<StandInStore>();
        var app = builder.Build();
        app.MapGrpcService<InitializeService>();
        app.MapGrpcService<AuthenticateService>();
        app.MapGrpcService<ProjectsService>();
        app.MapGrpcService<CollectionsService>();
        app.MapGrpcService<DocumentService>();
        return app;
    }

    public static Task Main(string[] args) => Create(args).RunAsync();
}
