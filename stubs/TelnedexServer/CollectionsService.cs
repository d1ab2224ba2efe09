// Stand-in for the Telnedex service: collections. Each call returns the project as it now stands.
using Grpc.Core;
using Telnedex.Core.Entities.Collections;
using Telnedex.Core.Extensions;
using Telnedex.Core.Protos;

namespace TelnedexServer;

public sealed class CollectionsService(StandInStore store) : GrpcCollections.GrpcCollectionsBase
{
    public override Task<ProjectGrpcReply> AddCollection(CollectionGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            var project = store.GetProject(request.ProjectName);
            if (project.Collections.Any(c => c.Name == request.CollectionName))
                throw new ReplyException(409, $"Collection {request.CollectionName} exists already");
            project.Collections.Add(new TelnedexCollection { Name = request.CollectionName });
            return Reply(request.ProjectName);
        }, request.ProjectName);
    }

    public override Task<ProjectGrpcReply> RenameCollection(RenameCollectionGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            if (store.GetProject(request.ProjectName).Collections.Any(c => c.Name == request.NewCollectionName))
                throw new ReplyException(409, $"Collection {request.NewCollectionName} exists already");
            store.GetCollection(request.ProjectName, request.CollectionName).Name = request.NewCollectionName;
            store.Execute("UPDATE Documents SET Collection = @new WHERE Project = @project AND Collection = @old",
                "@new", request.NewCollectionName, "@project", request.ProjectName, "@old", request.CollectionName);
            return Reply(request.ProjectName);
        }, request.ProjectName, request.CollectionName);
    }

    public override Task<ProjectGrpcReply> DeleteCollection(CollectionGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            store.GetProject(request.ProjectName).Collections
                .Remove(store.GetCollection(request.ProjectName, request.CollectionName));
            store.Execute("DELETE FROM Documents WHERE Project = @project AND Collection = @collection",
                "@project", request.ProjectName, "@collection", request.CollectionName);
            return Reply(request.ProjectName);
        }, request.ProjectName, request.CollectionName);
    }

    public override Task<ProjectGrpcReply> UpdateCollectionIndexes(UpdateCollectionIndexesGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            store.GetCollection(request.ProjectName, request.CollectionName).Indexes =
                request.IndexesJson.Deserialize<List<TelnedexComputedColumn>>()
                ?? throw new ReplyException(400, "Could not read the indexes");
            return Reply(request.ProjectName);
        }, request.ProjectName, request.CollectionName);
    }

    public override Task<ProjectGrpcReply> DeleteCollectionIndexes(CollectionGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            store.GetCollection(request.ProjectName, request.CollectionName).Indexes.Clear();
            return Reply(request.ProjectName);
        }, request.ProjectName, request.CollectionName);
    }

    /// <summary>
    /// The stand-in searches the stored JSON directly, so there is no catalog to rebuild.
    /// </summary>
    public override Task<BasicGrpcReply> RebuildFulltextCatalog(CollectionGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ => new BasicGrpcReply { Message = "Fulltext catalog rebuilt" },
            request.ProjectName, request.CollectionName);
    }

    private ProjectGrpcReply Reply(string projectName)
    {
        return new ProjectGrpcReply { ProjectJson = store.GetProject(projectName).Serialize() };
    }
}
