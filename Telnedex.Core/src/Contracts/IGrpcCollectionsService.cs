/*
 * Code-first gRPC contract for collections inside a project. Every operation except
 * RebuildFulltextCatalogAsync returns ProjectReply, whose ProjectJson can be read back with
 * GetProject. The rebuild returns only status and message.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using ProtoBuf.Grpc;

namespace Telnedex.Core.Contracts;

[ServiceContract]
public interface IGrpcCollectionsService
{
    [OperationContract]
    Task<ProjectReply> AddCollectionAsync(CollectionCr request, CallContext context = default);

    [OperationContract]
    Task<ProjectReply> RenameCollectionAsync(RenameCollectionCr request, CallContext context = default);

    [OperationContract]
    Task<ProjectReply> DeleteCollectionAsync(CollectionCr request, CallContext context = default);


    /// <summary>
    /// Indexes are supplied as IndexesJson, while DeleteCollectionIndexesAsync below needs only the
    /// collection names.
    /// </summary>
    [OperationContract]
    Task<ProjectReply> UpdateCollectionIndexesAsync(UpdateCollectionIndexesCr request, CallContext context = default);

    [OperationContract]
    Task<ProjectReply> DeleteCollectionIndexesAsync(CollectionCr request, CallContext context = default);

    [OperationContract]
    Task<BasicReply> RebuildFulltextCatalogAsync(CollectionCr request, CallContext context = default);
}
