/*
 * Opens one gRPC channel to the configured Url, builds five generated clients on it, and passes
 * itself to five managers that call the service through those clients. The settings object is kept
 * by reference as shared state: AuthenticateAsync writes the token into it, and every later call
 * reads the token from there. Each call waits for its reply and is returned as a completed
 * ValueTask. Dispose closes the channel that all the clients and managers share.
 */
using System.Net;
using Grpc.Net.Client;
using Telnedex.Client.ServiceObjects;
using Telnedex.Core.Entities.Responses;
using Telnedex.Core.Protos;

namespace Telnedex.Client;

/// <summary>
/// One gRPC channel to the service at the settings' Url, shared by the generated clients that the
/// managers call through.
/// </summary>
public sealed class TelnedexClient : ITelnedexClient
{
    private readonly GrpcChannel _channel;

    public TelnedexClient(TelnedexServiceSettings telnedexServiceSettings)
    {
        TelnedexServiceSettings = telnedexServiceSettings;
        // A Url that is not an absolute URI throws here, before any client is built.
        _channel = GrpcChannel.ForAddress(telnedexServiceSettings.Url);
        GrpcInitializeClient = new GrpcInitialize.GrpcInitializeClient(_channel);
        GrpcProjectsClient = new GrpcProjects.GrpcProjectsClient(_channel);
        GrpcCollectionsClient = new GrpcCollections.GrpcCollectionsClient(_channel);
        GrpcAuthenticateClient = new GrpcAuthenticate.GrpcAuthenticateClient(_channel);
        GrpcDocumentClient = new GrpcDocument.GrpcDocumentClient(_channel);
        // The managers are created after the generated clients, so a manager that reads a client
        // while it is being built finds it already set.
        Configuration = new TelnedexConfigManagement(this);
        Projects = new TelnedexProjectManagement(this);
        Collections = new TelnedexCollectionManagement(this);
        ServiceAccounts = new TelnedexServiceAccountManagement(this);
        Documents = new TelnedexCollectionData(this);
    }

    public GrpcInitialize.GrpcInitializeClient GrpcInitializeClient { get; }
    public GrpcProjects.GrpcProjectsClient GrpcProjectsClient { get; }
    public GrpcCollections.GrpcCollectionsClient GrpcCollectionsClient { get; }
    public GrpcAuthenticate.GrpcAuthenticateClient GrpcAuthenticateClient { get; }
    public GrpcDocument.GrpcDocumentClient GrpcDocumentClient { get; }

    public TelnedexConfigManagement Configuration { get; }
    public TelnedexProjectManagement Projects { get; }
    public TelnedexCollectionManagement Collections { get; }
    public TelnedexServiceAccountManagement ServiceAccounts { get; }
    public TelnedexCollectionData Documents { get; }
    public TelnedexServiceSettings TelnedexServiceSettings { get; }

    public ValueTask<TelnedexResult> AuthenticateAsync()
    {
        // The deadline is taken from the clock at call time. With TimeoutSeconds 10, a reply later
        // than ten seconds ends the call with an RpcException, which this method does not catch.
        var reply = GrpcAuthenticateClient.Authenticate(new AuthenticateGrpcRequest
        {
            Id = TelnedexServiceSettings.ServiceAccountId,
            Secret = TelnedexServiceSettings.ServiceAccountSecret
        }, deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds));
        // Only a reply whose StatusCode is exactly 200 counts as success. A null reply gives 400
        // with a fixed message. A 401 reply gives 401 with the reply's own message, and the
        // earlier token stays in the settings.
        if (reply is null || reply.StatusCode != (int)HttpStatusCode.OK)
        {
            return ValueTask.FromResult(new TelnedexResult
            {
                StatusCode = (HttpStatusCode?) reply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = reply?.Message ?? "Could not authenticate"
            });
        }
        // Only a successful sign-in replaces the stored token that later calls send.
        TelnedexServiceSettings.ServiceAccountToken = reply.Token;
        return ValueTask.FromResult(new TelnedexResult { StatusCode = HttpStatusCode.OK });
    }

    public ValueTask<TelnedexResult> TokenIsValidAsync()
    {
        var reply = GrpcAuthenticateClient.VerifyToken(new VerifyTokenGrpcRequest
        {
            Token = TelnedexServiceSettings.ServiceAccountToken
        }, deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds));
        // The reply's code and message pass through unchanged, 200 included, and the stored token
        // is never altered here.
        return ValueTask.FromResult(new TelnedexResult
        {
            StatusCode = (HttpStatusCode?) reply?.StatusCode ?? HttpStatusCode.BadRequest,
            Message = reply?.Message ?? "Could not verify token"
        });
    }

    public ValueTask<TelnedexPlatformInfoResult> GetPlatformInfoAsync()
    {
        var reply = GrpcAuthenticateClient.GetPlatformInfo(new VerifyTokenGrpcRequest
        {
            Token = TelnedexServiceSettings.ServiceAccountToken
        }, deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds));
        if (reply is null || reply.StatusCode != (int)HttpStatusCode.OK)
        {
            return ValueTask.FromResult(new TelnedexPlatformInfoResult
            {
                StatusCode = (HttpStatusCode?) reply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = reply?.Message ?? "Could not get platform info"
            });
        }
        return ValueTask.FromResult(new TelnedexPlatformInfoResult
        {
            StatusCode = HttpStatusCode.OK,
            Version = reply.Version,
            Environments = reply.Environments.ToList()
        });
    }

    public void Dispose()
    {
        _channel.Dispose();
    }
}
