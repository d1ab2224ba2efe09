/*
 * Code-first gRPC contract, through protobuf-net.Grpc, for authentication and service-account
 * management. Client and server must share it, so changing a signature or message type breaks
 * callers built against the current one. Every operation except AuthenticateAsync takes a Token in
 * its request.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using ProtoBuf.Grpc;

namespace Telnedex.Core.Contracts;

[ServiceContract]
public interface IGrpcAuthenticateService
{
    [OperationContract]
    Task<AuthenticateReply> AuthenticateAsync(AuthenticateCr request, CallContext context = default);

    [OperationContract]
    Task<AuthenticateReply> VerifyTokenAsync(VerifyTokenCr request, CallContext context = default);


    [OperationContract]
    Task<BasicReply> DeleteServiceAccountAsync(DeleteServiceAccountCr request, CallContext context = default);

    [OperationContract]
    Task<ServiceAccountReply> GetServiceAccountAsync(GetServiceAccountCr request, CallContext context = default);

    [OperationContract]
    Task<ServiceAccountsReply> GetServiceAccountsByProjectAsync(GetServiceAccountsByProjectCr request,
        CallContext context = default);

    [OperationContract]
    Task<ServiceAccountReply> UpdateServiceAccountAsync(UpdateServiceAccountCr request, CallContext context = default);

    /// <summary>
    /// This reuses GetServiceAccountCr, so Token and Id are the whole request. Its reply is
    /// NewServiceAccountReply, the same type AddServiceAccountAsync returns.
    /// </summary>
    [OperationContract]
    Task<NewServiceAccountReply> UpdateServiceAccountSecretAsync(GetServiceAccountCr request,
        CallContext context = default);

    [OperationContract]
    Task<NewServiceAccountReply> AddServiceAccountAsync(AddServiceAccountCr request,
        CallContext context = default);

    /// <summary>
    /// Takes the same UpdateServiceAccountCr as UpdateServiceAccountAsync, so only the operation
    /// chosen separates the two.
    /// </summary>
    [OperationContract]
    Task<ServiceAccountReply>
        UpdateServiceAccountProjectsAsync(UpdateServiceAccountCr request, CallContext context = default);
}
