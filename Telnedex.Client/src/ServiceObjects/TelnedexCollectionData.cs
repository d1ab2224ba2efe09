/*
 * Wraps the document operations of a remote gRPC service so callers can pass ordinary objects,
 * queries and patches and get back result objects with an HTTP status, never a raw gRPC reply.
 * Every method follows the same path: serialize the caller's payload with the shared Serialize
 * extension, return BadRequest at once if that yields null or empty, then build a request carrying
 * the service account token, project and collection names. It makes a blocking gRPC call with a
 * deadline of TimeoutSeconds from now and maps the reply into a result object. The only shared
 * state is the TelnedexClient, which supplies the token and the gRPC document client.
 */
using System.Net;
using Telnedex.Core.Entities.Json;
using Telnedex.Core.Entities.Requests;
using Telnedex.Core.Entities.Responses;
using Telnedex.Core.Extensions;
using Telnedex.Core.Protos;
using Grpc.Core;

namespace Telnedex.Client.ServiceObjects;

public sealed class TelnedexCollectionData(TelnedexClient telnedexClient)
{
    /// <summary>
    /// Read on every call, so a token change in its settings shows up on the next request without
    /// rebuilding this object.
    /// </summary>
    public TelnedexClient TelnedexClient { get; } = telnedexClient;

    /// <summary>
    /// Each gRPC call here is synchronous, so the returned ValueTask is already complete when the
    /// caller receives it. Errors thrown by the call itself, such as an expired deadline, are not
    /// caught and reach the caller.
    /// </summary>
    public ValueTask<TelnedexDocumentResult> AddAsync<T>(string projectName, string collectionName, T document)
    {
        var documentJson = document.Serialize();
        // An empty or null serialization is treated as unusable, and no request is sent to the
        // service.
        if (string.IsNullOrEmpty(documentJson))
            return ValueTask.FromResult(new TelnedexDocumentResult{ StatusCode = HttpStatusCode.BadRequest, Message = "Could not serialize document" });

        var addDocumentRequest = new AddDocumentGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName,
            CollectionName = collectionName,
            DocumentJson = documentJson
        };
        // The deadline is an absolute UTC time taken from the static TimeoutSeconds, so every
        // instance shares one timeout. With a value of 30, a call started at 12:00:00 UTC fails if
        // no reply arrives by 12:00:30.
        var response = TelnedexClient.GrpcDocumentClient
            .AddDocument(addDocumentRequest, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));
        // A null reply becomes BadRequest with the default message. A non-null reply keeps its own
        // status: a StatusCode of 404 casts to NotFound, and its Message is used unless it is
        // null.
        if (response == null || response.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexDocumentResult { StatusCode = (HttpStatusCode?)response?.StatusCode ?? HttpStatusCode.BadRequest, Message = response?.Message ?? "Could not add document" });
        // On success only the JSON string returned by the service is passed on. No Message is set,
        // and nothing is deserialized back into T.
        return ValueTask.FromResult(new TelnedexDocumentResult { StatusCode = HttpStatusCode.OK, JsonDocument = response.DocumentJson});
    }

    /// <summary>
    /// Fetches a single document by id. An empty path, the default, is sent as is, and the service
    /// decides what it selects.
    /// </summary>
    public ValueTask<TelnedexDocumentResult> GetAsync(string projectName, string collectionName, string id, string path = "")
    {
        // Nothing is serialized here, so unlike AddAsync there is no local BadRequest path. Every
        // failure status comes from the reply or from a null reply.
        var getDocumentRequest = new GetDocumentGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName,
            CollectionName = collectionName,
            Id = id,
            Path = path
        };
        var response = TelnedexClient.GrpcDocumentClient
            .GetDocument(getDocumentRequest, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));
        if (response == null || response.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexDocumentResult { StatusCode = (HttpStatusCode?)response?.StatusCode ?? HttpStatusCode.BadRequest, Message = response?.Message ?? "Could not get document" });
        return ValueTask.FromResult(new TelnedexDocumentResult { StatusCode = HttpStatusCode.OK, JsonDocument = response.DocumentJson});
    }

    /// <summary>
    /// Deletes a single document by id and returns the count the service reports instead of a
    /// document.
    /// </summary>
    public ValueTask<TelnedexDocumentCountResult> DeleteAsync(string projectName, string collectionName, string id)
    {
        // The request is built from the same message type used for reads. Path is left unset
        // because only the id picks the document.
        var deleteDocumentRequest = new GetDocumentGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName,
            CollectionName = collectionName,
            Id = id,
        };
        var response = TelnedexClient.GrpcDocumentClient
            .DeleteDocument(deleteDocumentRequest, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));
        if (response == null || response.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexDocumentCountResult { StatusCode = (HttpStatusCode?)response?.StatusCode ?? HttpStatusCode.BadRequest, Message = response?.Message ?? "Could not delete document" });
        return ValueTask.FromResult(new TelnedexDocumentCountResult { StatusCode = HttpStatusCode.OK, DocumentCount = response.DocumentCount});
    }

    /// <summary>
    /// Sends the whole serialized document with no separate id field, so the service only sees what
    /// is inside documentJson.
    /// </summary>
    public ValueTask<TelnedexDocumentResult> ReplaceAsync<T>(string projectName, string collectionName, T document)
    {
        var documentJson = document.Serialize();
        if (string.IsNullOrEmpty(documentJson))
            return ValueTask.FromResult(new TelnedexDocumentResult{ StatusCode = HttpStatusCode.BadRequest, Message = "Could not serialize document" });

        // Reuses the add-request message type, but the call below goes to the ReplaceDocument
        // endpoint.
        var replaceDocumentRequest = new AddDocumentGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName,
            CollectionName = collectionName,
            DocumentJson = documentJson
        };
        var response = TelnedexClient.GrpcDocumentClient
            .ReplaceDocument(replaceDocumentRequest, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));
        if (response == null || response.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexDocumentResult { StatusCode = (HttpStatusCode?)response?.StatusCode ?? HttpStatusCode.BadRequest, Message = response?.Message ?? "Could not replace document" });
        return ValueTask.FromResult(new TelnedexDocumentResult { StatusCode = HttpStatusCode.OK, JsonDocument = response.DocumentJson});
    }

    /// <summary>
    /// Applies an ordered list of patch operations to one document. A null list throws from the
    /// foreach before any request is made.
    /// </summary>
    public ValueTask<TelnedexDocumentResult> PatchAsync(string projectName, string collectionName, string id, List<JsonPatchOperation> patch)
    {
        // Each operation's Value is overwritten in place, so the caller's list stays changed after
        // the call returns, even when a later step fails.
        foreach (var patchOperation in patch)
        {
            // ReCastByType runs before serialization, so the JSON sent carries the value as
            // converted according to ValueType, not the object the caller supplied.
            patchOperation.Value = patchOperation.Value.ReCastByType(patchOperation.ValueType);
        }
        // The whole list is serialized as one payload. A single operation that cannot be
        // serialized may leave the result empty, and then nothing is sent.
        var patchJson = patch.Serialize();
        if (string.IsNullOrEmpty(patchJson))
            return ValueTask.FromResult(new TelnedexDocumentResult{ StatusCode = HttpStatusCode.BadRequest, Message = "Could not process patch operations" });

        var patchDocumentRequest = new DocumentPatchGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName,
            CollectionName = collectionName,
            Id = id,
            PatchJson = patchJson
        };
        var response = TelnedexClient.GrpcDocumentClient
            .PatchDocument(patchDocumentRequest, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));
        if (response == null || response.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexDocumentResult { StatusCode = (HttpStatusCode?)response?.StatusCode ?? HttpStatusCode.BadRequest, Message = response?.Message ?? "Could not patch document" });
        return ValueTask.FromResult(new TelnedexDocumentResult { StatusCode = HttpStatusCode.OK, JsonDocument = response.DocumentJson});
    }

    /// <summary>
    /// Takes any object as the merge patch and serializes it unchanged. Unlike PatchAsync, values
    /// are not recast here.
    /// </summary>
    public ValueTask<TelnedexDocumentResult> MergePatchAsync(string projectName, string collectionName, string id, object patch)
    {
        var patchJson = patch.Serialize();
        if (string.IsNullOrEmpty(patchJson))
            return ValueTask.FromResult(new TelnedexDocumentResult{ StatusCode = HttpStatusCode.BadRequest, Message = "Could not process merge patch" });

        // Shares the patch request type with PatchAsync, so PatchJson holds merge-patch content
        // for this call.
        var patchDocumentRequest = new DocumentPatchGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName,
            CollectionName = collectionName,
            Id = id,
            PatchJson = patchJson
        };
        var response = TelnedexClient.GrpcDocumentClient
            .MergePatchDocument(patchDocumentRequest, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));
        if (response == null || response.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexDocumentResult { StatusCode = (HttpStatusCode?)response?.StatusCode ?? HttpStatusCode.BadRequest, Message = response?.Message ?? "Could not merge patch document" });
        return ValueTask.FromResult(new TelnedexDocumentResult { StatusCode = HttpStatusCode.OK, JsonDocument = response.DocumentJson });
    }

    /// <summary>
    /// Sends a JsonModifyRequest through the patch request type. The serialized modification
    /// travels in PatchJson and is routed by the ModifyDocument call.
    /// </summary>
    public ValueTask<TelnedexDocumentResult> ModifyAsync(string projectName, string collectionName, string id, JsonModifyRequest modifyRequest)
    {
        var modifyJson = modifyRequest.Serialize();
        if (string.IsNullOrEmpty(modifyJson))
            return ValueTask.FromResult(new TelnedexDocumentResult{ StatusCode = HttpStatusCode.BadRequest, Message = "Could not process modification request" });

        var modifyDocumentRequest = new DocumentPatchGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName,
            CollectionName = collectionName,
            Id = id,
            PatchJson = modifyJson
        };
        var response = TelnedexClient.GrpcDocumentClient
            .ModifyDocument(modifyDocumentRequest, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));
        if (response == null || response.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexDocumentResult { StatusCode = (HttpStatusCode?)response?.StatusCode ?? HttpStatusCode.BadRequest, Message = response?.Message ?? "Could not modify document" });
        return ValueTask.FromResult(new TelnedexDocumentResult { StatusCode = HttpStatusCode.OK, JsonDocument = response.DocumentJson });
    }

    /// <summary>
    /// Sends every document in one call and returns the count reported by the service, not the
    /// stored documents.
    /// </summary>
    public ValueTask<TelnedexDocumentCountResult> BulkAddAsync<T>(string projectName, string collectionName, List<T> documents)
    {
        var jsonDocuments = new List<string>();
        // Each document is serialized on its own first. That lets the check below reject the whole
        // batch if any one item fails, before anything is sent.
        jsonDocuments.AddRange(documents.Select(d => d.Serialize()));
        // One empty entry anywhere fails the entire batch, and nothing is added. An empty input
        // list passes this check and is sent as an empty collection.
        if (jsonDocuments.Any(string.IsNullOrEmpty))
            return ValueTask.FromResult(new TelnedexDocumentCountResult{ StatusCode = HttpStatusCode.BadRequest, Message = "Could not serialize documents" });
        
        // The list of already-serialized strings is serialized again. Each document therefore
        // travels as a string element inside the outer payload rather than as a nested object.
        var documentsJson = jsonDocuments.Serialize();
        var addDocumentsRequest = new AddDocumentsGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName,
            CollectionName = collectionName,
            DocumentsJson = documentsJson,
        };
        var response = TelnedexClient.GrpcDocumentClient
            .BulkAddDocuments(addDocumentsRequest, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));
        if (response == null || response.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexDocumentCountResult { StatusCode = (HttpStatusCode?)response?.StatusCode ?? HttpStatusCode.BadRequest, Message = response?.Message ?? "Could not add documents" });
        return ValueTask.FromResult(new TelnedexDocumentCountResult { StatusCode = HttpStatusCode.OK, DocumentCount = response.DocumentCount});
    }

    /// <summary>
    /// The query overload of GetAsync returns many documents. The optional path is forwarded
    /// exactly like the single-document GetAsync.
    /// </summary>
    public ValueTask<TelnedexDocumentsResult> GetAsync(string projectName, string collectionName, 
        QueryRequest queryRequest, string path = "")
    {
        var queryJson = queryRequest.Serialize();
        if (string.IsNullOrEmpty(queryJson))
            return ValueTask.FromResult(new TelnedexDocumentsResult { StatusCode = HttpStatusCode.BadRequest, Message = "Could not process query" });

        var documentsByQueryRequest = new DocumentsByQueryGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName,
            CollectionName = collectionName,
            QueryJson = queryJson,
            Path = path,
        };
        var response = TelnedexClient.GrpcDocumentClient
            .GetDocumentsByQuery(documentsByQueryRequest, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));
        if (response == null || response.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexDocumentsResult { StatusCode = (HttpStatusCode?)response?.StatusCode ?? HttpStatusCode.BadRequest, Message = response?.Message ?? "Could not get documents" });
        // JsonDocuments is taken straight from the reply, in whatever shape and order the service
        // returns.
        return ValueTask.FromResult(new TelnedexDocumentsResult { StatusCode = HttpStatusCode.OK, JsonDocuments = response.DocumentsJson });
    }

    /// <summary>
    /// A null query is replaced with a new default QueryRequest. A count can therefore always be
    /// requested without building a query, and that default query is what gets serialized.
    /// </summary>
    public ValueTask<TelnedexDocumentCountResult> CountAsync(string projectName, string collectionName, QueryRequest? queryRequest = null)
    {
        queryRequest ??= new QueryRequest();
        var queryJson = queryRequest.Serialize();
        if (string.IsNullOrEmpty(queryJson))
            return ValueTask.FromResult(new TelnedexDocumentCountResult { StatusCode = HttpStatusCode.BadRequest, Message = "Could not process query" });

        // Reuses the query request type but leaves Path unset, since only a count comes back.
        var documentsByQueryRequest = new DocumentsByQueryGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName,
            CollectionName = collectionName,
            QueryJson = queryJson,
        };
        var response = TelnedexClient.GrpcDocumentClient
            .GetDocumentCount(documentsByQueryRequest, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));
        if (response == null || response.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexDocumentCountResult { StatusCode = (HttpStatusCode?)response?.StatusCode ?? HttpStatusCode.BadRequest, Message = response?.Message ?? "Could not get document count" });
        return ValueTask.FromResult(new TelnedexDocumentCountResult { StatusCode = HttpStatusCode.OK, DocumentCount = response.DocumentCount });
    }

    /// <summary>
    /// Deletes by query and returns the service's count. It differs from the id overload only in
    /// the request it builds and the endpoint it calls.
    /// </summary>
    public ValueTask<TelnedexDocumentCountResult> DeleteAsync(string projectName, string collectionName, 
        QueryRequest queryRequest)
    {
        var queryJson = queryRequest.Serialize();
        if (string.IsNullOrEmpty(queryJson))
            return ValueTask.FromResult(new TelnedexDocumentCountResult { StatusCode = HttpStatusCode.BadRequest, Message = "Could not process query" });

        var documentsByQueryRequest = new DocumentsByQueryGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName,
            CollectionName = collectionName,
            QueryJson = queryJson
        };
        var response = TelnedexClient.GrpcDocumentClient
            .DeleteDocumentsByQuery(documentsByQueryRequest, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));
        if (response == null || response.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexDocumentCountResult { StatusCode = (HttpStatusCode?)response?.StatusCode ?? HttpStatusCode.BadRequest, Message = response?.Message ?? "Could not delete documents" });
        return ValueTask.FromResult(new TelnedexDocumentCountResult { StatusCode = HttpStatusCode.OK, DocumentCount = response.DocumentCount });
    }

    /// <summary>
    /// The patch query is passed through as is, so the caller's operations are not recast as they
    /// are in the single-document PatchAsync.
    /// </summary>
    public ValueTask<TelnedexDocumentCountResult> PatchAsync(string projectName, string collectionName, PatchByQueryRequest patchByQueryRequest)
    {
        var patchQueryJson = patchByQueryRequest.Serialize();
        if (string.IsNullOrEmpty(patchQueryJson))
            return ValueTask.FromResult(new TelnedexDocumentCountResult { StatusCode = HttpStatusCode.BadRequest, Message = "Could not process patch query" });

        var documentPatchByQueryRequest = new DocumentPatchByQueryGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName,
            CollectionName = collectionName,
            PatchQueryJson = patchQueryJson
        };
        var response = TelnedexClient.GrpcDocumentClient
            .PatchDocumentsByQuery(documentPatchByQueryRequest, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));
        if (response == null || response.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexDocumentCountResult { StatusCode = (HttpStatusCode?)response?.StatusCode ?? HttpStatusCode.BadRequest, Message = response?.Message ?? "Could not patch documents" });
        return ValueTask.FromResult(new TelnedexDocumentCountResult { StatusCode = HttpStatusCode.OK, DocumentCount = response.DocumentCount});
    }

    /// <summary>
    /// Merge patch applied to every document matching a query, returning the count the service
    /// reports.
    /// </summary>
    public ValueTask<TelnedexDocumentCountResult> MergePatchAsync(string projectName, string collectionName, MergePatchByQueryRequest mergePatchByQueryRequest)
    {
        // The caller's request object is changed in place. MergePatch is recast according to
        // ValueType before serializing, and a null MergePatch stays null thanks to the
        // null-conditional call.
        mergePatchByQueryRequest.MergePatch = mergePatchByQueryRequest.MergePatch?.ReCastByType(mergePatchByQueryRequest.ValueType);
        var patchQueryJson = mergePatchByQueryRequest.Serialize();
        if (string.IsNullOrEmpty(patchQueryJson))
            return ValueTask.FromResult(new TelnedexDocumentCountResult{ StatusCode = HttpStatusCode.BadRequest, Message = "Could not process merge patch query" });

        var documentPatchByQueryRequest = new DocumentPatchByQueryGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName,
            CollectionName = collectionName,
            PatchQueryJson = patchQueryJson
        };
        var response = TelnedexClient.GrpcDocumentClient
            .MergePatchDocumentsByQuery(documentPatchByQueryRequest, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));
        if (response == null || response.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexDocumentCountResult { StatusCode = (HttpStatusCode?)response?.StatusCode ?? HttpStatusCode.BadRequest, Message = response?.Message ?? "Could not merge patch documents" });
        return ValueTask.FromResult(new TelnedexDocumentCountResult { StatusCode = HttpStatusCode.OK, DocumentCount = response.DocumentCount});
    }

    /// <summary>
    /// Full-text search over the listed JSON paths. maxCount, 50 by default, is forwarded unchanged
    /// and not checked here, so zero or negative values reach the service as given.
    /// </summary>
    public ValueTask<TelnedexSearchResult> SearchFulltextAsync(string projectName, string collectionName, string searchPhrase, List<string> jsonPaths, int maxCount = 50)
    {
        // Only the path list goes through Serialize. The search phrase is sent as plain text and
        // is never checked for being empty.
        var pathsJson = jsonPaths.Serialize();
        if (string.IsNullOrEmpty(pathsJson))
            return ValueTask.FromResult(new TelnedexSearchResult{ StatusCode = HttpStatusCode.BadRequest, Message = "Could not process JSON property paths" });

        var searchFulltextRequest = new SearchFulltextGrpcRequest
        {
            Token = TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName,
            CollectionName = collectionName,
            SearchPhrase = searchPhrase,
            PathsJson = pathsJson,
            MaxCount = maxCount
        };
        var response = TelnedexClient.GrpcDocumentClient
            .SearchFulltext(searchFulltextRequest, new CallOptions(deadline: DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds)));
        if (response == null || response.StatusCode != (int)HttpStatusCode.OK)
            return ValueTask.FromResult(new TelnedexSearchResult { StatusCode = (HttpStatusCode?)response?.StatusCode ?? HttpStatusCode.BadRequest, Message = response?.Message ?? "Could not perform document search" });
        // Success returns the matched documents as the service's JSON. No count or score is
        // extracted locally.
        return ValueTask.FromResult(new TelnedexSearchResult { StatusCode = HttpStatusCode.OK, JsonDocuments = response.DocumentsJson });
    }
}
