/*
 * Code-first gRPC contract for document reads and writes within a project collection.
 * Single-document get, add, replace and patch reply with DocumentReply. Delete, count, bulk-add
 * and by-query patch reply with DocumentCountReply, and query and fulltext reads reply with
 * DocumentsReply. Request shapes are shared across operations, so one message change can touch
 * several calls.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using ProtoBuf.Grpc;

namespace Telnedex.Core.Contracts;

[ServiceContract]
public interface IGrpcDocumentService
{
    /// <summary>
    /// Deletion by Id answers with a count, not with the removed document.
    /// </summary>
    [OperationContract]
    Task<DocumentCountReply> DeleteDocumentAsync(GetDocumentCr request, CallContext context = default);

    [OperationContract]
    Task<DocumentCountReply> DeleteDocumentsByQueryAsync(DocumentsByQueryCr request, CallContext context = default);

    [OperationContract]
    Task<DocumentCountReply> GetDocumentCountAsync(DocumentsByQueryCr request, CallContext context = default);

    [OperationContract]
    Task<DocumentReply> GetDocumentAsync(GetDocumentCr request, CallContext context = default);

    [OperationContract]
    Task<DocumentsReply> GetDocumentsByQueryAsync(DocumentsByQueryCr request, CallContext context = default);

    /// <summary>
    /// Takes the same DocumentPatchCr as PatchDocumentAsync, so only the operation chosen tells the
    /// two patch styles apart.
    /// </summary>
    [OperationContract]
    Task<DocumentReply> MergePatchDocumentAsync(DocumentPatchCr request, CallContext context = default);

    [OperationContract]
    Task<DocumentCountReply> MergePatchDocumentsByQueryAsync(DocumentPatchByQueryCr request,
        CallContext context = default);

    [OperationContract]
    Task<DocumentReply> PatchDocumentAsync(DocumentPatchCr request, CallContext context = default);

    [OperationContract]
    Task<DocumentCountReply> PatchDocumentsByQueryAsync(DocumentPatchByQueryCr request, CallContext context = default);

    [OperationContract]
    Task<DocumentCountReply> BulkAddDocumentsAsync(AddDocumentsCr request, CallContext context = default);

    [OperationContract]
    Task<DocumentReply> AddDocumentAsync(AddDocumentCr request, CallContext context = default);

    [OperationContract]
    Task<DocumentReply> ReplaceDocumentAsync(AddDocumentCr request, CallContext context = default);

    [OperationContract]
    Task<DocumentsReply> SearchFulltextAsync(SearchFulltextCr request, CallContext context = default);
}
