// Stand-in for the Telnedex service: documents, in one SQLite table. A query's NativeQuery and
// NativeOrderBy are SQLite expressions over the column Document, e.g. json_extract(Document, '$.age') > 30.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using Grpc.Core;
using Json.Patch;
using Microsoft.Data.Sqlite;
using Telnedex.Core.Entities.Requests;
using Telnedex.Core.Extensions;
using Telnedex.Core.Protos;
using Telnedex.Core.Validators;

namespace TelnedexServer;

public sealed class DocumentService(StandInStore store) : GrpcDocument.GrpcDocumentBase
{
    private const string InCollection = "Project = @project AND Collection = @collection";

    public override Task<DocumentGrpcReply> AddDocument(AddDocumentGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ => new DocumentGrpcReply
        {
            DocumentJson = Insert(request.ProjectName, request.CollectionName, request.DocumentJson)
        }, request.ProjectName, request.CollectionName);
    }

    public override Task<DocumentGrpcReply> GetDocument(GetDocumentGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            var document = Load(request.ProjectName, request.CollectionName, request.Id);
            if (request.Path.Length == 0)
                return new DocumentGrpcReply { DocumentJson = document };
            var value = Scalar("SELECT json_extract(@document, @path)", "@document", document, "@path", request.Path);
            return new DocumentGrpcReply
            {
                DocumentJson = value is DBNull
                    ? throw new ReplyException(404, $"Nothing at {request.Path} in document {request.Id}")
                    : Convert.ToString(value, CultureInfo.InvariantCulture)!
            };
        }, request.ProjectName, request.CollectionName);
    }

    public override Task<DocumentGrpcReply> ReplaceDocument(AddDocumentGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            var (id, document) = Parse(request.DocumentJson);
            if (id is null)
                throw new ReplyException(400, "The document has no id");
            Save(request.ProjectName, request.CollectionName, id, document);
            return new DocumentGrpcReply { DocumentJson = document };
        }, request.ProjectName, request.CollectionName);
    }

    public override Task<DocumentCountGrpcReply> DeleteDocument(GetDocumentGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            var count = store.Execute($"DELETE FROM Documents WHERE {InCollection} AND Id = @id",
                "@project", request.ProjectName, "@collection", request.CollectionName, "@id", request.Id);
            return count == 0 ? throw NotFound(request.Id) : new DocumentCountGrpcReply { DocumentCount = count };
        }, request.ProjectName, request.CollectionName);
    }

    public override Task<DocumentGrpcReply> PatchDocument(DocumentPatchGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            var document = Patch(Load(request.ProjectName, request.CollectionName, request.Id), ReadPatch(request.PatchJson));
            Save(request.ProjectName, request.CollectionName, request.Id, document);
            return new DocumentGrpcReply { DocumentJson = document };
        }, request.ProjectName, request.CollectionName);
    }

    public override Task<DocumentGrpcReply> MergePatchDocument(DocumentPatchGrpcRequest request, ServerCallContext context)
    {
        return Update(request, "json_patch(Document, @patch)", "@patch", request.PatchJson);
    }

    public override Task<DocumentGrpcReply> ModifyDocument(DocumentPatchGrpcRequest request, ServerCallContext context)
    {
        var modify = request.PatchJson.Deserialize<JsonModifyRequest>();
        return Update(request, "json_set(Document, @path, json(@value))",
            "@path", modify?.Path, "@value", modify?.Value.Serialize());
    }

    public override Task<DocumentCountGrpcReply> BulkAddDocuments(AddDocumentsGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            var documents = request.DocumentsJson.Deserialize<List<string>>()
                            ?? throw new ReplyException(400, "Could not read the documents");
            using var transaction = store.Documents.BeginTransaction();
            documents.ForEach(document => Insert(request.ProjectName, request.CollectionName, document));
            transaction.Commit();
            return new DocumentCountGrpcReply { DocumentCount = documents.Count };
        }, request.ProjectName, request.CollectionName);
    }

    public override Task<DocumentsGrpcReply> GetDocumentsByQuery(DocumentsByQueryGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            var query = ReadQuery(request.QueryJson);
            var value = request.Path.Length == 0 ? "Document" : "json_quote(json_extract(Document, @path))";
            var orderBy = string.IsNullOrWhiteSpace(query.NativeOrderBy) ? "" : $" ORDER BY {query.NativeOrderBy}";
            return new DocumentsGrpcReply
            {
                DocumentsJson = JsonArray($"SELECT {value} FROM Documents WHERE {Matching(query.NativeQuery)}{orderBy} " +
                                          "LIMIT @limit OFFSET @offset", In(request.ProjectName, request.CollectionName,
                    "@path", request.Path, "@limit", query.PerPage, "@offset", (query.Page - 1) * query.PerPage))
            };
        }, request.ProjectName, request.CollectionName);
    }

    public override Task<DocumentCountGrpcReply> GetDocumentCount(DocumentsByQueryGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ => new DocumentCountGrpcReply
        {
            DocumentCount = (long)Scalar($"SELECT COUNT(*) FROM Documents WHERE {Matching(ReadQuery(request.QueryJson).NativeQuery)}",
                In(request.ProjectName, request.CollectionName))!
        }, request.ProjectName, request.CollectionName);
    }

    public override Task<DocumentCountGrpcReply> DeleteDocumentsByQuery(DocumentsByQueryGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ => new DocumentCountGrpcReply
        {
            DocumentCount = store.Execute($"DELETE FROM Documents WHERE {Matching(ReadQuery(request.QueryJson).NativeQuery)}",
                In(request.ProjectName, request.CollectionName))
        }, request.ProjectName, request.CollectionName);
    }

    public override Task<DocumentCountGrpcReply> PatchDocumentsByQuery(DocumentPatchByQueryGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            var patchByQuery = request.PatchQueryJson.Deserialize<PatchByQueryRequest>()
                               ?? throw new ReplyException(400, "Could not read the patch query");
            var patch = ReadPatch(patchByQuery.Patch.Serialize());
            var matches = new List<(string Id, string Document)>();
            using (var command = store.Command($"SELECT Id, Document FROM Documents WHERE {Matching(patchByQuery.NativeQuery)}",
                       In(request.ProjectName, request.CollectionName)))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                    matches.Add((reader.GetString(0), reader.GetString(1)));
            }
            using var transaction = store.Documents.BeginTransaction();
            matches.ForEach(match => Save(request.ProjectName, request.CollectionName, match.Id, Patch(match.Document, patch)));
            transaction.Commit();
            return new DocumentCountGrpcReply { DocumentCount = matches.Count };
        }, request.ProjectName, request.CollectionName);
    }

    public override Task<DocumentCountGrpcReply> MergePatchDocumentsByQuery(DocumentPatchByQueryGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            var mergePatchByQuery = request.PatchQueryJson.Deserialize<MergePatchByQueryRequest>();
            if (mergePatchByQuery?.MergePatch is null)
                throw new ReplyException(400, "Could not read the merge patch query");
            return new DocumentCountGrpcReply
            {
                DocumentCount = store.Execute($"UPDATE Documents SET Document = json_patch(Document, @patch) " +
                                              $"WHERE {Matching(mergePatchByQuery.NativeQuery)}",
                    In(request.ProjectName, request.CollectionName, "@patch", mergePatchByQuery.MergePatch.Serialize()))
            };
        }, request.ProjectName, request.CollectionName);
    }

    /// <summary>
    /// Documents in which the phrase occurs, ignoring case, at any of the JSON paths, or anywhere
    /// when no path is given.
    /// </summary>
    public override Task<DocumentsGrpcReply> SearchFulltext(SearchFulltextGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            var paths = request.PathsJson.Deserialize<List<string>>() ?? [];
            var parameters = In(request.ProjectName, request.CollectionName, "@phrase", request.SearchPhrase, "@max", request.MaxCount).ToList();
            var targets = paths.Count == 0 ? ["Document"] : paths.Select((path, i) =>
            {
                parameters.AddRange([$"@path{i}", path]);
                return $"json_extract(Document, @path{i})";
            }).ToList();
            var found = string.Join(" OR ", targets.Select(target => $"instr(lower({target}), lower(@phrase)) > 0"));
            return new DocumentsGrpcReply
            {
                DocumentsJson = JsonArray($"SELECT Document FROM Documents WHERE {InCollection} AND ({found}) LIMIT @max",
                    parameters.ToArray())
            };
        }, request.ProjectName, request.CollectionName);
    }

    /// <summary>
    /// Stores a new document, giving it a GUID id when it has none; 409 if the id is taken.
    /// </summary>
    private string Insert(string projectName, string collectionName, string json)
    {
        var (id, document) = Parse(json, Guid.NewGuid().ToString());
        try
        {
            store.Execute("INSERT INTO Documents (Project, Collection, Id, Document) VALUES (@project, @collection, @id, @document)",
                In(projectName, collectionName, "@id", id, "@document", document));
        }
        catch (SqliteException e) when (e.SqliteErrorCode == 19)
        {
            throw new ReplyException(409, $"Document {id} exists already");
        }
        return document;
    }

    /// <summary>
    /// The document's "id" as text and the document as stored; a new id is set when it has none.
    /// </summary>
    private static (string? Id, string Document) Parse(string json, string? newId = null)
    {
        var document = (JsonNode.Parse(json.Length == 0 ? "null" : json) as JsonObject)
                       ?? throw new ReplyException(400, "A document must be a JSON object");
        if (document["id"] is null && newId is not null)
            document["id"] = newId;
        return (document["id"]?.ToString(), document.ToJsonString());
    }

    private string Load(string projectName, string collectionName, string id)
    {
        return Scalar($"SELECT Document FROM Documents WHERE {InCollection} AND Id = @id",
            In(projectName, collectionName, "@id", id)) as string ?? throw NotFound(id);
    }

    private void Save(string projectName, string collectionName, string id, string document)
    {
        if (store.Execute($"UPDATE Documents SET Document = @document WHERE {InCollection} AND Id = @id",
                In(projectName, collectionName, "@id", id, "@document", document)) == 0)
            throw NotFound(id);
    }

    /// <summary>
    /// Sets the document to the SQL expression over Document and returns it as it now stands.
    /// </summary>
    private Task<DocumentGrpcReply> Update(DocumentPatchGrpcRequest request, string expression, params object?[] parameters)
    {
        return store.Run(request.Token, _ =>
        {
            if (parameters.Any(p => p is null or ""))
                throw new ReplyException(400, "Could not read the patch");
            return new DocumentGrpcReply
            {
                DocumentJson = Scalar($"UPDATE Documents SET Document = {expression} WHERE {InCollection} AND Id = @id RETURNING Document",
                    In(request.ProjectName, request.CollectionName, [.. parameters, "@id", request.Id])) as string
                               ?? throw NotFound(request.Id)
            };
        }, request.ProjectName, request.CollectionName);
    }

    private static JsonPatch ReadPatch(string json)
    {
        try
        {
            return JsonSerializer.Deserialize<JsonPatch>(json) ?? throw new ReplyException(400, "Could not read the patch");
        }
        catch (JsonException e)
        {
            throw new ReplyException(400, $"Could not read the patch: {e.Message}");
        }
    }

    private static string Patch(string document, JsonPatch patch)
    {
        var result = patch.Apply(JsonNode.Parse(document));
        return result.IsSuccess ? result.Result!.ToJsonString() : throw new ReplyException(400, result.Error!);
    }

    private static QueryRequest ReadQuery(string json)
    {
        var query = json.Deserialize<QueryRequest>() ?? throw new ReplyException(400, "Could not read the query");
        var validation = new QueryRequestValidator().Validate(query);
        return validation.IsValid
            ? query
            : throw new ReplyException(400, string.Join("; ", validation.Errors.Select(e => e.ErrorMessage)));
    }

    private static string Matching(string? nativeQuery)
    {
        return string.IsNullOrWhiteSpace(nativeQuery) ? InCollection : $"{InCollection} AND ({nativeQuery})";
    }

    private static object?[] In(string projectName, string collectionName, params object?[] parameters)
    {
        return ["@project", projectName, "@collection", collectionName, .. parameters];
    }

    private object? Scalar(string sql, params object?[] parameters)
    {
        using var command = store.Command(sql, parameters);
        return command.ExecuteScalar();
    }

    private string JsonArray(string sql, object?[] parameters)
    {
        using var command = store.Command(sql, parameters);
        using var reader = command.ExecuteReader();
        var rows = new List<string>();
        while (reader.Read())
            rows.Add(reader.GetString(0));
        return $"[{string.Join(",", rows)}]";
    }

    private static ReplyException NotFound(string id) => new(404, $"Document {id} not found");
}
