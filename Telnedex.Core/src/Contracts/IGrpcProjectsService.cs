/*
 * Code-first gRPC contract for the project lifecycle. ProjectCr, holding Token and ProjectName,
 * serves add, get and delete, and listing needs only a Token. Rename returns the project through
 * ProjectReply, while delete returns only status and message.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using ProtoBuf.Grpc;

namespace Telnedex.Core.Contracts;

[ServiceContract]
public interface IGrpcProjectsService
{
    [OperationContract]
    Task<ProjectReply> AddProjectAsync(ProjectCr request, CallContext context = default);

    [OperationContract]
    Task<ProjectReply> GetProjectAsync(ProjectCr request, CallContext context = default);

    [OperationContract]
    Task<ProjectsReply> GetAllProjectsAsync(GetAllProjectsCr request, CallContext context = default);

    [OperationContract]
    Task<ProjectReply> RenameProjectAsync(RenameProjectCr request, CallContext context = default);

    [OperationContract]
    Task<BasicReply> DeleteProjectAsync(ProjectCr request, CallContext context = default);
}
