/*
 * Code-first gRPC contract for setting up environments and resetting the database. Unlike the
 * other service contracts here, neither request carries a Token.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using ProtoBuf.Grpc;

namespace Telnedex.Core.Contracts;

[ServiceContract]
public interface IGrpcInitializeService
{
    [OperationContract]
    Task<InitializeReply> InitializeAsync(InitializeCr request, CallContext context = default);

    [OperationContract]
    Task<BasicReply> ResetDatabaseAsync(ResetCr request, CallContext context = default);
}
