/*
 * Sends platform setup and database reset calls through the client's initialize gRPC service, each
 * with a deadline of TimeoutSeconds from now, and maps the replies into completed result tasks. A
 * null reply, or any StatusCode other than 200, becomes a failure carrying the reply's code and
 * message, or BadRequest and a default text.
 */
using System.Net;
using Telnedex.Core.Entities.Configuration;
using Telnedex.Core.Entities.Responses;
using Telnedex.Core.Extensions;
using Telnedex.Core.Protos;

namespace Telnedex.Client.ServiceObjects;

public sealed class TelnedexConfigManagement(TelnedexClient telnedexClient)
{
    public TelnedexClient TelnedexClient { get; } = telnedexClient;

    public ValueTask<TelnedexInitResult> InitializePlatformAsync(InitializeGrpcRequest request)
    {
        // The caller builds the whole request, so no service account token is added here.
        var reply = this.TelnedexClient.GrpcInitializeClient.Initialize(request, deadline: 
            DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds));
        if (reply is null || reply.StatusCode != (int)HttpStatusCode.OK)
        {
            return ValueTask.FromResult(new TelnedexInitResult()
            {
                StatusCode = (HttpStatusCode?) reply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = reply?.Message ?? "Could not initialize platform"
            });
        }
        // Environments arrive as JSON. If deserializing yields null, the call is reported as
        // InternalServerError even though the server answered 200.
        var environments = reply.EnvironmentsJson.Deserialize<List<SuperAdminEnvironment>>();
        if (environments is null)
        {
            return ValueTask.FromResult(new TelnedexInitResult()
            {
                StatusCode = HttpStatusCode.InternalServerError,
                Message = "Could not deserialize environments"
            });
        }
        return ValueTask.FromResult(new TelnedexInitResult()
        {
            StatusCode = HttpStatusCode.OK,
            Environments = environments
        });
    }
    
    public ValueTask<TelnedexResult> ResetDatabaseAsync()
    {
        // Sends an empty ResetGrpcRequest with no token attached.
        var reply = this.TelnedexClient.GrpcInitializeClient.ResetDatabase(
            new ResetGrpcRequest(), deadline: 
            DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds));
        if (reply is null || reply.StatusCode != (int)HttpStatusCode.OK)
        {
            return ValueTask.FromResult<TelnedexResult>(new TelnedexInitResult()
            {
                StatusCode = (HttpStatusCode?) reply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = reply?.Message ?? "Could not reset database"
            });
        }
        // Success returns a plain TelnedexResult carrying the server's message, while the failure
        // branch above builds a TelnedexInitResult with no environments.
        return ValueTask.FromResult(new TelnedexResult()
        {
            StatusCode = HttpStatusCode.OK,
            Message = reply.Message
        });
    }
}
