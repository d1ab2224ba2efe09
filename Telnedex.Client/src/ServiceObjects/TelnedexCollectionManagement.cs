/*
 * Wraps the collection operations of the collections gRPC service for one TelnedexClient. Each
 * method builds a request carrying the client's service account token and the project and
 * collection names, then sends it synchronously with a deadline of TimeoutSeconds from now. It
 * wraps the reply in an already completed ValueTask. A null reply, or one whose StatusCode is not
 * 200, becomes a failure result. Otherwise most methods parse the returned project JSON into the
 * result, so callers get the project as the server reports it after the change.
 */
using System.Net;
using System.Text.Json;
using Telnedex.Core.Entities.Collections;
using Telnedex.Core.Entities.Responses;
using Telnedex.Core.Extensions;
using Telnedex.Core.Protos;

namespace Telnedex.Client.ServiceObjects;

/// <summary>
/// Holds no state of its own beyond the client; every call reads the token from the client's
/// settings at send time, so a token changed there applies to the next call.
/// </summary>
public sealed class TelnedexCollectionManagement(TelnedexClient telnedexClient)
{
    public TelnedexClient TelnedexClient { get; } = telnedexClient;
    
    public ValueTask<TelnedexProjectResult> AddAsync(string projectName, string newCollectionName)
    {
        // The stub call waits for the reply before returning. A deadline overrun or transport
        // error surfaces as an exception from the gRPC library, not as a failure result, because
        // nothing here catches it.
        var reply = this.TelnedexClient.GrpcCollectionsClient.AddCollection(
            new CollectionGrpcRequest()
            {
	            Token = this.TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
                ProjectName = projectName,
                CollectionName = newCollectionName
            }, deadline:
            DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds));
        // This failure mapping is repeated in every method. A null reply gives BadRequest and the
        // default message. A reply with StatusCode 404 gives NotFound and the server's Message,
        // because the int code is cast straight to HttpStatusCode.
        if (reply is null || reply.StatusCode != (int)HttpStatusCode.OK)
        {
            return ValueTask.FromResult(new TelnedexProjectResult()
            {
                StatusCode = (HttpStatusCode?) reply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = reply?.Message ?? "Could not create collection"
            });
        }

        // On success the project parsed from ProjectJson is stored as is, with no null check on
        // the parsed value.
        return ValueTask.FromResult(new TelnedexProjectResult()
        {
            StatusCode = HttpStatusCode.OK,
            Project = reply.ProjectJson.GetProjectFromJson()
        });
    }

    public ValueTask<TelnedexProjectResult> RenameAsync(string projectName, string collectionName, string newCollectionName)
    {
        // Sends both the current and the new collection name; on success the result holds the
        // project as returned after the rename.
        var reply = this.TelnedexClient.GrpcCollectionsClient.RenameCollection(
            new RenameCollectionGrpcRequest()
            {
	            Token = this.TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
                ProjectName = projectName,
                CollectionName = collectionName,
                NewCollectionName = newCollectionName
            }, deadline:
            DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds));
        if (reply is null || reply.StatusCode != (int)HttpStatusCode.OK)
        {
            return ValueTask.FromResult(new TelnedexProjectResult()
            {
                StatusCode = (HttpStatusCode?) reply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = reply?.Message ?? "Could not rename collection"
            });
        }

        return ValueTask.FromResult(new TelnedexProjectResult()
        {
            StatusCode = HttpStatusCode.OK,
            Project = reply.ProjectJson.GetProjectFromJson()
        });
    }
    
    /// <summary>
    /// Declared as returning TelnedexResult, yet both branches build a TelnedexProjectResult. A
    /// caller can therefore pattern-match a successful delete to reach the updated project.
    /// </summary>
    public ValueTask<TelnedexResult> DeleteAsync(string projectName, string collectionName)
    {
        var reply = this.TelnedexClient.GrpcCollectionsClient.DeleteCollection(
            new CollectionGrpcRequest()
            {
	            Token = this.TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
                ProjectName = projectName,
                CollectionName = collectionName
            }, deadline: 
            DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds));
        if (reply is null || reply.StatusCode != (int)HttpStatusCode.OK)
        {
            return ValueTask.FromResult<TelnedexResult>(new TelnedexProjectResult()
            {
                StatusCode = (HttpStatusCode?) reply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = reply?.Message ?? "Could not delete collection"
            });
        }

        return ValueTask.FromResult<TelnedexResult>(new TelnedexProjectResult()
        {
            StatusCode = HttpStatusCode.OK,
            Project = reply.ProjectJson.GetProjectFromJson()
        });
    }

    public ValueTask<TelnedexProjectResult> UpdateIndexesAsync(string projectName, string collectionName,
        IEnumerable<TelnedexComputedColumn> indexes)
    {
        // IndexesJson is produced by serializing the indexes at call time. A lazily evaluated
        // sequence is enumerated here, before the request is sent.
        var reply = this.TelnedexClient.GrpcCollectionsClient.UpdateCollectionIndexes(
            new UpdateCollectionIndexesGrpcRequest()
            {
	            Token = this.TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
                ProjectName = projectName,
                CollectionName = collectionName,
                IndexesJson = indexes.Serialize()
            }, deadline:
            DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds));
        if (reply is null || reply.StatusCode != (int)HttpStatusCode.OK)
        {
            return ValueTask.FromResult(new TelnedexProjectResult()
            {
                StatusCode = (HttpStatusCode?) reply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = reply?.Message ?? "Could not update collection indexes"
            });
        }

        return ValueTask.FromResult(new TelnedexProjectResult()
        {
            StatusCode = HttpStatusCode.OK,
            Project = reply.ProjectJson.GetProjectFromJson()
        });
    }

    public ValueTask<TelnedexProjectResult> DeleteIndexesAsync(string projectName, string collectionName)
    {
        // Sends only the project and collection names; the reply's project JSON is parsed into the
        // result the same way as in UpdateIndexesAsync.
        var reply = this.TelnedexClient.GrpcCollectionsClient.DeleteCollectionIndexes(
            new CollectionGrpcRequest()
            {
	            Token = this.TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
                ProjectName = projectName,
                CollectionName = collectionName
            }, deadline: 
            DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds));
        if (reply is null || reply.StatusCode != (int)HttpStatusCode.OK)
        {
            return ValueTask.FromResult(new TelnedexProjectResult()
            {
                StatusCode = (HttpStatusCode?) reply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = reply?.Message ?? "Could not delete collection indexes"
            });
        }

        return ValueTask.FromResult(new TelnedexProjectResult()
        {
            StatusCode = HttpStatusCode.OK,
            Project = reply.ProjectJson.GetProjectFromJson()
        });
    }

    public ValueTask<TelnedexResult> RebuildFulltextCatalogAsync(string projectName, string collectionName)
    {
        // Uses the same plain collection request as delete, so only the names identify which
        // catalog is rebuilt.
        var reply = this.TelnedexClient.GrpcCollectionsClient.RebuildFulltextCatalog(
            new CollectionGrpcRequest()
            {
	            Token = this.TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
                ProjectName = projectName,
                CollectionName = collectionName
            }, deadline: 
            DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds));
        if (reply is null || reply.StatusCode != (int)HttpStatusCode.OK)
        {
            return ValueTask.FromResult(new TelnedexResult()
            {
                StatusCode = (HttpStatusCode?) reply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = reply?.Message ?? "Could not rebuild collection fulltext catalog"
            });
        }

        // Unlike the other methods, success carries only status OK, and the reply's ProjectJson is
        // never read.
        return ValueTask.FromResult(new TelnedexResult()
        {
            StatusCode = HttpStatusCode.OK
        });
    }
}
