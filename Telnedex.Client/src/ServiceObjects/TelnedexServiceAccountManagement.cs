/*
 * Wraps the service-account calls of the authentication gRPC service. Each method builds a gRPC
 * request that carries the client's service account token, sends it through the client's
 * GrpcAuthenticateClient with a deadline of TimeoutSeconds from now, and turns the reply into a
 * Telnedex result. Request bodies go out as JSON through Jsons.Serialize, and reply payloads are
 * parsed by TelnedexTransforms. Each call is a blocking unary call whose result is wrapped in an
 * already-completed ValueTask, so awaiting adds no asynchrony.
 */
using Telnedex.Core.Entities.Requests;
using Telnedex.Core.Entities.Responses;
using Telnedex.Core.Extensions;
using Grpc.Core;
using System.Net;
using Telnedex.Core.Protos;

namespace Telnedex.Client.ServiceObjects;

/// <summary>
/// Holds no state of its own beyond the client, which supplies the gRPC stub and the settings that
/// hold the token.
/// </summary>
public sealed class TelnedexServiceAccountManagement(TelnedexClient telnedexClient)
{
    /// <summary>
    /// The token and the gRPC stub are read through this reference on every call rather than being
    /// captured when the object is built.
    /// </summary>
    public TelnedexClient TelnedexClient { get; } = telnedexClient;

    // Create a new service account
    public ValueTask<TelnedexAddServiceAccountResult> AddAsync(AddServiceAccountRequest addServiceAccountRequest)
    {
        // TimeoutSeconds is read from the TelnedexServiceSettings type itself, not from the
        // client's instance, so a value of 30 gives a deadline 30 seconds after the call starts.
        // Exceptions thrown by the gRPC call, such as an exceeded deadline, are not caught here
        // and reach the caller. Only a reply whose StatusCode is not 200 takes the error branch: a
        // reply code of 409 becomes Conflict, and a null reply falls back to BadRequest with the
        // default message.
        var newServiceAccountGrpcReply = TelnedexClient.GrpcAuthenticateClient.AddServiceAccount(new AddServiceAccountGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ServiceAccountJson = Jsons.Serialize(addServiceAccountRequest)
        }, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));

        //  An error occurs
        if (newServiceAccountGrpcReply is null || newServiceAccountGrpcReply.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexAddServiceAccountResult
            {
                StatusCode = (HttpStatusCode?)newServiceAccountGrpcReply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = newServiceAccountGrpcReply?.Message ?? "Could not create service account"
            });

        //  Return API result
        return ValueTask.FromResult(new TelnedexAddServiceAccountResult
        {
            StatusCode = HttpStatusCode.OK,
            ServiceAccount = TelnedexTransforms.GetNewServiceAccountFromJson(newServiceAccountGrpcReply.NewServiceAccountJson)
        });
    }

    // Get a service account
    public ValueTask<TelnedexServiceAccountResult> GetAsync(string id)
    {
        // On success the reply is parsed with GetServiceAccountDtoFromJson, as in UpdateAsync and
        // UpdateProjectAccessAsync, whereas add and secret regeneration use
        // GetNewServiceAccountFromJson. The id is sent as given, so any rejection comes back as
        // the server's status and message.
        var serviceAccountReply = TelnedexClient.GrpcAuthenticateClient.GetServiceAccount(new GetServiceAccountGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            Id = id
        }, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));

        //  An error occurs
        if (serviceAccountReply is null || serviceAccountReply.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexServiceAccountResult
            {
                StatusCode = (HttpStatusCode?)serviceAccountReply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = serviceAccountReply?.Message ?? "Could not get service account"
            });

        //  Return API result
        return ValueTask.FromResult(new TelnedexServiceAccountResult
        {
            StatusCode = HttpStatusCode.OK,
            ServiceAccount = TelnedexTransforms.GetServiceAccountDtoFromJson(serviceAccountReply.ServiceAccountJson)
        });
    }

    // Get all the service accounts for a project
    public ValueTask<TelnedexServiceAccountsResult> GetAllByProjectAsync(string projectName)
    {
        // Accounts are selected by project name, not by id. On failure ServiceAccounts is not
        // assigned, so callers should check StatusCode before reading it.
        var serviceAccountsReply = TelnedexClient.GrpcAuthenticateClient.GetServiceAccountsByProject(new GetServiceAccountsByProjectGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName
        }, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));

        //  An error occurs
        if (serviceAccountsReply is null || serviceAccountsReply.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexServiceAccountsResult
            {
                StatusCode = (HttpStatusCode?)serviceAccountsReply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = serviceAccountsReply?.Message ?? "Could not get service accounts"
            });

        //  Return API result
        return ValueTask.FromResult(new TelnedexServiceAccountsResult
        {
            StatusCode = HttpStatusCode.OK,
            ServiceAccounts = TelnedexTransforms.GetServiceAccountDtosFromJson(serviceAccountsReply.ServiceAccountsJson)
        });
    }

    // Update a service account
    public ValueTask<TelnedexServiceAccountResult> UpdateAsync(string id, UpdateServiceAccountRequest updateServiceAccountRequest)
    {
        // The whole update request is serialized into UpdateJson next to the id, so the server
        // decides from that JSON which fields change. The reply carries the updated account.
        var serviceAccountReply = TelnedexClient.GrpcAuthenticateClient.UpdateServiceAccount(new UpdateServiceAccountGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            Id = id,
            UpdateJson = Jsons.Serialize(updateServiceAccountRequest)
        }, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));

        //  An error occurs
        if (serviceAccountReply is null || serviceAccountReply.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexServiceAccountResult
            {
                StatusCode = (HttpStatusCode?)serviceAccountReply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = serviceAccountReply?.Message ?? "Could not update service account"
            });

        //  Return API result
        return ValueTask.FromResult(new TelnedexServiceAccountResult
        {
            StatusCode = HttpStatusCode.OK,
            ServiceAccount = TelnedexTransforms.GetServiceAccountDtoFromJson(serviceAccountReply.ServiceAccountJson)
        });
    }

    // Update a service account secret
    public ValueTask<TelnedexAddServiceAccountResult> UpdateSecretAsync(string id)
    {
        // Uses the get request shape (token plus id) but calls the secret-regeneration RPC. It
        // returns the same result type as AddAsync, because the reply is parsed from
        // NewServiceAccountJson as a new service account.
        var newServiceAccountGrpcReply = TelnedexClient.GrpcAuthenticateClient.UpdateServiceAccountSecret(
            new GetServiceAccountGrpcRequest
            {
                Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
                Id = id
            }, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));

        //  An error occurs
        if (newServiceAccountGrpcReply is null || newServiceAccountGrpcReply.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexAddServiceAccountResult
            {
                StatusCode = (HttpStatusCode?)newServiceAccountGrpcReply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = newServiceAccountGrpcReply?.Message ?? "Could not generate a new service account secret"
            });

        //  Return API result
        return ValueTask.FromResult(new TelnedexAddServiceAccountResult
        {
            StatusCode = HttpStatusCode.OK,
            ServiceAccount = TelnedexTransforms.GetNewServiceAccountFromJson(newServiceAccountGrpcReply.NewServiceAccountJson)
        });
    }

    // Delete a service account
    public ValueTask<TelnedexResult> DeleteAsync(string id)
    {
        // Unlike the other methods, this one does not check for OK, so success and failure both
        // pass the server's status and message straight through. Only a null reply is mapped, to
        // GatewayTimeout with a timeout message rather than BadRequest.
        var basicReply = TelnedexClient.GrpcAuthenticateClient.DeleteServiceAccount(new DeleteServiceAccountGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            Id = id
        }, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));

        //  Return API result
        return ValueTask.FromResult(new TelnedexResult
        {
            StatusCode = (HttpStatusCode?)basicReply?.StatusCode ?? HttpStatusCode.GatewayTimeout,
            Message = basicReply?.Message ?? "Server did not respond in time"
        });
    }

    // Update a service account's project access
    public ValueTask<TelnedexServiceAccountResult> UpdateProjectAccessAsync(string id, List<string> serviceAccountProjects)
    {
        // Uses the same request type as UpdateAsync but a different RPC, with the serialized list
        // of project names in UpdateJson instead of an update object. An empty list is sent as an
        // empty JSON array.
        var serviceAccountReply = TelnedexClient.GrpcAuthenticateClient.UpdateServiceAccountProjects(new UpdateServiceAccountGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            Id = id,
            UpdateJson = Jsons.Serialize(serviceAccountProjects)
        }, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));

        //  An error occurs
        if (serviceAccountReply is null || serviceAccountReply.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexServiceAccountResult
            {
                StatusCode = (HttpStatusCode?)serviceAccountReply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = serviceAccountReply?.Message ?? "Could not replace service account project access"
            });

        //  Return API result
        return ValueTask.FromResult(new TelnedexServiceAccountResult
        {
            StatusCode = HttpStatusCode.OK,
            ServiceAccount = TelnedexTransforms.GetServiceAccountDtoFromJson(serviceAccountReply.ServiceAccountJson)
        });
    }
}
