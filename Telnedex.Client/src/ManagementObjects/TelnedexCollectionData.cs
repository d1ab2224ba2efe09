/*
 * Sends document operations on one project's collection to an HTTP API and turns each reply into a
 * result object, rather than throwing on an HTTP error status. Every public method follows the
 * same order. It checks the project name, then the collection name, then any other arguments, and
 * calls SetHeaders. It then sends through the retry policy, reads the body and compares the status
 * with one expected code. Last, it deserializes either the error body or the payload. The HTTP
 * client, serializer options and retry policy all come from the TelnedexClient given to the
 * constructor, so every instance built on one client shares its state. Single-document methods put
 * the id in the route, while by-query methods send a serialized object as the body and return the
 * count the server reports.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text;
using Telnedex.Core;
using Telnedex.Core.Dtos.Responses;
using Telnedex.Core.Entities.Json;
using Telnedex.Core.Extensions;
using Telnedex.Core.Queries;
using Telnedex.Core.Validators;
using Mapster;

namespace Telnedex.Client.ManagementObjects;

/// <summary>
/// Holds no state beyond the client reference; project and collection names come with each call, so
/// one instance can serve any number of collections.
/// </summary>
public sealed class TelnedexCollectionData
{
    /// <summary>
    /// Supplies the HTTP client, serializer options, retry policy, name validators and header setup
    /// that every method uses; set once by the constructor.
    /// </summary>
    public TelnedexClient TelnedexClient { get; }

    /// <summary>
    /// These three properties read through to the client on every access instead of caching, so
    /// each call uses whatever the client holds at that moment.
    /// </summary>
    private HttpClient HttpClient => TelnedexClient.HttpClient;
    private System.Text.Json.JsonSerializerOptions JsonSerializerOptions => TelnedexClient.JsonSerializerOptions;
    private Polly.IAsyncPolicy<HttpResponseMessage> RetryPolicy => TelnedexClient.RetryPolicy;

    public async ValueTask<TelnedexResult> AddAsync<T>(string projectName, string collectionName, T document)
    {
        // Name checks run first and return the validator's own error result unchanged; when either
        // fails, no request is made and headers are not touched.
        if (!TelnedexClient.ProjectNameIsValid(projectName, out var projectNameErrorResult))
            return projectNameErrorResult;

        if (!TelnedexClient.CollectionNameIsValid(collectionName, out var collectionNameErrorResult))
            return collectionNameErrorResult;

        // For a value type T this test is never true, so a default struct is sent as it is.
        if (document is null)
        {
            return new TelnedexResult
            {
                ErrorMessage = "Document is empty"
            };
        }

        // Comes after all argument checks, so a rejected call leaves the shared client's headers
        // as they were.
        TelnedexClient.SetHeaders();

        // The lambda runs once per attempt, so each retry serializes the document into fresh
        // content.
        var response = await RetryPolicy.ExecuteAsync(() 
            => HttpClient.PostAsJsonAsync($"/api/{projectName}/{collectionName}", document, JsonSerializerOptions));
        // The body is read before the status check because the error branch needs it here, and in
        // other methods the success branch does too.
        var json = await response.Content.ReadAsStringAsync();

        // Only 201 Created counts as success here; a 200 or any other status is reported as
        // failure.
        if (response.StatusCode != HttpStatusCode.Created)
        {
            // The error body is read as a basic response; when that yields null or its Result is
            // null, the fixed message below is used.
            var basicResponse = json.Deserialize<TelnedexBasicResponse?>();

            return new TelnedexResult
            {
                ErrorMessage = basicResponse?.Result ?? "Could not store the document"
            };
        }

        return new TelnedexResult { Success = true };
    }

    /// <summary>
    /// Fetches one document by id and deserializes it as T. The id goes into the route in its
    /// string form, unescaped, so id 42 in project "p" and collection "c" gives "/api/p/c/42".
    /// </summary>
    public async ValueTask<TelnedexDocumentResult> GetAsync<T>(string projectName, string collectionName, object id)
    {
        if (!TelnedexClient.ProjectNameIsValid(projectName, out var projectNameErrorResult))
            return projectNameErrorResult.Adapt<TelnedexDocumentResult>();

        if (!TelnedexClient.CollectionNameIsValid(collectionName, out var collectionNameErrorResult))
            return collectionNameErrorResult.Adapt<TelnedexDocumentResult>();

        if (id is null)
            return new TelnedexDocumentResult { ErrorMessage = "Document Id cannot be null" };

        TelnedexClient.SetHeaders();

        var response = await RetryPolicy.ExecuteAsync(() 
            => HttpClient.GetAsync($"/api/{projectName}/{collectionName}/{id}"));
        var json = await response.Content.ReadAsStringAsync();

        if (response.StatusCode != HttpStatusCode.OK)
        {
            var basicResponse = json.Deserialize<TelnedexBasicResponse?>();

            return new TelnedexDocumentResult
            {
                ErrorMessage = basicResponse?.Result ?? "Could not retrieve document"
            };
        }

        // A 200 reply whose body reads as null, such as a JSON null, is reported as a model
        // mismatch rather than success.
        var document = json.Deserialize<T?>();

        if (document is null)
            return new TelnedexDocumentResult { ErrorMessage = "Invalid document model specified" };

        return new TelnedexDocumentResult { Success = true, Document = document };
    }

    /// <summary>
    /// Deletes a single document by id; on a 200 it reports a count of exactly one without reading
    /// any count from the reply.
    /// </summary>
    public async ValueTask<TelnedexDocumentCountResult> DeleteAsync(string projectName, string collectionName, object id)
    {
        if (!TelnedexClient.ProjectNameIsValid(projectName, out var projectNameErrorResult))
            return projectNameErrorResult.Adapt<TelnedexDocumentCountResult>();

        if (!TelnedexClient.CollectionNameIsValid(collectionName, out var collectionNameErrorResult))
            return collectionNameErrorResult.Adapt<TelnedexDocumentCountResult>();

        if (id is null)
            return new TelnedexDocumentCountResult { ErrorMessage = "Document Id cannot be null" };

        TelnedexClient.SetHeaders();

        var response = await RetryPolicy.ExecuteAsync(() 
            => HttpClient.DeleteAsync($"/api/{projectName}/{collectionName}/{id}"));
        var json = await response.Content.ReadAsStringAsync();
        // Here the reply is parsed before the status check and replaced by an empty basic response
        // when it yields null, so the error branch needs no null check.
        var basicResponse = json.Deserialize<TelnedexBasicResponse?>() ?? new TelnedexBasicResponse();

        if (response.StatusCode != HttpStatusCode.OK)
        {
            return new TelnedexDocumentCountResult
            {
                ErrorMessage = basicResponse.Result ?? "Could not retrieve document"
            };
        }

        return new TelnedexDocumentCountResult { Success = true, DocumentCount = 1 };
    }

    /// <summary>
    /// Replaces a document with no id in the route, so the server must find the document from the
    /// body itself; the reply is read back as T to return the stored version.
    /// </summary>
    public async ValueTask<TelnedexDocumentResult> PutAsync<T>(string projectName, string collectionName, T document)
    {
        if (!TelnedexClient.ProjectNameIsValid(projectName, out var projectNameErrorResult))
            return projectNameErrorResult.Adapt<TelnedexDocumentResult>();

        if (!TelnedexClient.CollectionNameIsValid(collectionName, out var collectionNameErrorResult))
            return collectionNameErrorResult.Adapt<TelnedexDocumentResult>();

        TelnedexClient.SetHeaders();

        // Passes the client's serializer options directly, the same object the
        // JsonSerializerOptions property returns.
        var response = await RetryPolicy.ExecuteAsync(() 
            => HttpClient.PutAsJsonAsync($"/api/{projectName}/{collectionName}", document, TelnedexClient.JsonSerializerOptions));
        var json = await response.Content.ReadAsStringAsync();

        if (response.StatusCode != HttpStatusCode.OK)
        {
            var basicResponse = json.Deserialize<TelnedexBasicResponse?>();

            return new TelnedexDocumentResult
            {
                ErrorMessage = basicResponse?.Result ?? "Could not replace document"
            };
        }

        var newDocument = json.Deserialize<T?>();

        if (newDocument is null)
            return new TelnedexDocumentResult { ErrorMessage = "Invalid document model specified" };

        return new TelnedexDocumentResult { Success = true, Document = newDocument };
    }

    /// <summary>
    /// Applies a list of JSON Patch operations to one document and returns the patched document,
    /// read back as T.
    /// </summary>
    public async ValueTask<TelnedexDocumentResult> PatchAsync<T>(string projectName, string collectionName, object id, List<JsonPatchOperation> patch)
    {
        if (!TelnedexClient.ProjectNameIsValid(projectName, out var projectNameErrorResult))
            return projectNameErrorResult.Adapt<TelnedexDocumentResult>();

        if (!TelnedexClient.CollectionNameIsValid(collectionName, out var collectionNameErrorResult))
            return collectionNameErrorResult.Adapt<TelnedexDocumentResult>();

        if (id is null)
            return new TelnedexDocumentResult { ErrorMessage = "Document Id cannot be null" };

        // An empty operation list is rejected locally, before any header or network work.
        if (patch.Count == 0)
            return new TelnedexDocumentResult { ErrorMessage = "No patch commands to process" };

        TelnedexClient.SetHeaders();

        // The content is built inside the lambda, so each retry attempt gets its own unsent
        // content; it carries the JSON Patch media type and targets the id route's jsonpatch
        // suffix.
        var response = await RetryPolicy.ExecuteAsync(() => HttpClient.PatchAsync($"/api/{projectName}/{collectionName}/{id}/jsonpatch", 
            new StringContent(patch.Serialize(), Encoding.UTF8, "application/json-patch+json")));
        var json = await response.Content.ReadAsStringAsync();

        if (response.StatusCode != HttpStatusCode.OK)
        {
            var basicResponse = json.Deserialize<TelnedexBasicResponse?>();

            return new TelnedexDocumentResult
            {
                ErrorMessage = basicResponse?.Result ?? "Could not update document"
            };
        }

        var newDocument = json.Deserialize<T?>();

        if (newDocument is null)
            return new TelnedexDocumentResult { ErrorMessage = "Invalid document model specified" };

        return new TelnedexDocumentResult { Success = true, Document = newDocument };
    }

    /// <summary>
    /// Sends any object as a JSON merge patch to one document; only the id is checked for null
    /// here, not the patch.
    /// </summary>
    public async ValueTask<TelnedexDocumentResult> MergePatchAsync<T>(string projectName, string collectionName, object id, object patch)
    {
        if (!TelnedexClient.ProjectNameIsValid(projectName, out var projectNameErrorResult))
            return projectNameErrorResult.Adapt<TelnedexDocumentResult>();

        if (!TelnedexClient.CollectionNameIsValid(collectionName, out var collectionNameErrorResult))
            return collectionNameErrorResult.Adapt<TelnedexDocumentResult>();

        if (id is null)
            return new TelnedexDocumentResult { ErrorMessage = "Document Id cannot be null" };

        TelnedexClient.SetHeaders();

        // Builds content per attempt in the same way as the JSON Patch call, but with the
        // merge-patch media type and the jsonmerge suffix.
        var response = await RetryPolicy.ExecuteAsync(() => HttpClient.PatchAsync($"/api/{projectName}/{collectionName}/{id}/jsonmerge", 
            new StringContent(patch.Serialize(), Encoding.UTF8, "application/merge-patch+json")));
        var json = await response.Content.ReadAsStringAsync();

        if (response.StatusCode != HttpStatusCode.OK)
        {
            var basicResponse = json.Deserialize<TelnedexBasicResponse?>();

            return new TelnedexDocumentResult
            {
                ErrorMessage = basicResponse?.Result ?? "Could not update document"
            };
        }

        var newDocument = json.Deserialize<T?>();

        if (newDocument is null)
            return new TelnedexDocumentResult { ErrorMessage = "Invalid document model specified" };

        return new TelnedexDocumentResult { Success = true, Document = newDocument };
    }

    /// <summary>
    /// Runs a query against the collection and returns the matches as a list of T; the optional
    /// path narrows the query through the query string.
    /// </summary>
    public async ValueTask<TelnedexDocumentsResult> GetAsync<T>(string projectName, string collectionName, TelnedexQueryRequest queryRequest, string path = "")
    {
        if (!TelnedexClient.ProjectNameIsValid(projectName, out var projectNameErrorResult))
            return projectNameErrorResult.Adapt<TelnedexDocumentsResult>();

        if (!TelnedexClient.CollectionNameIsValid(collectionName, out var collectionNameErrorResult))
            return collectionNameErrorResult.Adapt<TelnedexDocumentsResult>();

        // A new validator is created on each call; on failure every validation message is copied
        // into Details and nothing is sent.
        var validationResults = await new TelnedexQueryRequestValidator().ValidateAsync(queryRequest);

        if (!validationResults.IsValid)
            return new TelnedexDocumentsResult
            {
                ErrorMessage = "Query request is invalid",
                Details = validationResults.Errors.Select(e => e.ErrorMessage).ToList()
            };

        TelnedexClient.SetHeaders();

        // The query travels as a JSON body on a GET request, and the path filter goes into the
        // query string as given, without escaping. With a null or empty path no query string is
        // added; "names" gives "/api/p/c?path=names".
        // Built anew for each attempt of the retry policy, since a request message is sent only once.
        HttpRequestMessage NewRequest() => new HttpRequestMessage
        {
            Method = HttpMethod.Get,
            RequestUri = new Uri($"/api/{projectName}/{collectionName}{(string.IsNullOrEmpty(path) ? string.Empty : "?path=" + path)}", UriKind.Relative),
            Content = new StringContent(queryRequest.Serialize(), Encoding.UTF8, "application/json")
        };

        var response = await RetryPolicy.ExecuteAsync(() => HttpClient.SendAsync(NewRequest()));
        var json = await response.Content.ReadAsStringAsync();

        if (response.StatusCode != HttpStatusCode.OK)
        {
            var basicResponse = json.Deserialize<TelnedexBasicResponse?>();

            return new TelnedexDocumentsResult
            {
                ErrorMessage = basicResponse?.Result ?? "Could not retrieve documents"
            };
        }

        // The whole reply must be a JSON array of T; a null result becomes a model mismatch error,
        // while an empty array is a successful empty list.
        var documents = json.Deserialize<List<T>?>();

        if (documents is null)
            return new TelnedexDocumentsResult { ErrorMessage = "Invalid document model specified" };

        return new TelnedexDocumentsResult { Success = true, Documents = documents };
    }

    /// <summary>
    /// Counts the documents that match a query without fetching them; the number is the
    /// DocumentCount of the server's bulk response.
    /// </summary>
    public async ValueTask<TelnedexDocumentCountResult> CountAsync(string projectName, string collectionName, TelnedexQueryRequest queryRequest)
    {
        if (!TelnedexClient.ProjectNameIsValid(projectName, out var projectNameErrorResult))
            return projectNameErrorResult.Adapt<TelnedexDocumentCountResult>();

        if (!TelnedexClient.CollectionNameIsValid(collectionName, out var collectionNameErrorResult))
            return collectionNameErrorResult.Adapt<TelnedexDocumentCountResult>();

        var validationResults = await new TelnedexQueryRequestValidator().ValidateAsync(queryRequest);

        if (!validationResults.IsValid)
            return new TelnedexDocumentCountResult
            {
                ErrorMessage = "Query request is invalid",
                Details = validationResults.Errors.Select(e => e.ErrorMessage).ToList()
            };

        TelnedexClient.SetHeaders();

        // Like the document query, this is a GET with a JSON body, rebuilt for each attempt; the
        // count route takes no path filter.
        HttpRequestMessage NewRequest() => new HttpRequestMessage
        {
            Method = HttpMethod.Get,
            RequestUri = new Uri($"/api/{projectName}/{collectionName}/count", UriKind.Relative),
            Content = new StringContent(queryRequest.Serialize(), Encoding.UTF8, "application/json")
        };

        var response = await RetryPolicy.ExecuteAsync(() => HttpClient.SendAsync(NewRequest()));
        var json = await response.Content.ReadAsStringAsync();

        if (response.StatusCode != HttpStatusCode.OK)
        {
            var basicResponse = json.Deserialize<TelnedexBasicResponse?>();

            return new TelnedexDocumentCountResult
            {
                ErrorMessage = basicResponse?.Result ?? "Could not get document count"
            };
        }

        // A 200 whose body reads as null is reported as an invalid server response, not as a count
        // of zero.
        var bulkResponse = json.Deserialize<BulkDocumentsResponseDto?>();

        if (bulkResponse is null)
            return new TelnedexDocumentCountResult { ErrorMessage = "Invalid server response" };

        return new TelnedexDocumentCountResult { Success = true, DocumentCount = bulkResponse.DocumentCount };
    }

    /// <summary>
    /// Deletes every document that matches the query and returns how many the server reports
    /// removed.
    /// </summary>
    public async ValueTask<TelnedexDocumentCountResult> DeleteAsync(string projectName, string collectionName, TelnedexQueryRequest queryRequest)
    {
        if (!TelnedexClient.ProjectNameIsValid(projectName, out var projectNameErrorResult))
            return projectNameErrorResult.Adapt<TelnedexDocumentCountResult>();

        if (!TelnedexClient.CollectionNameIsValid(collectionName, out var collectionNameErrorResult))
            return collectionNameErrorResult.Adapt<TelnedexDocumentCountResult>();

        var validationResults = await new TelnedexQueryRequestValidator().ValidateAsync(queryRequest);

        if (!validationResults.IsValid)
            return new TelnedexDocumentCountResult
            {
                ErrorMessage = "Query request is invalid",
                Details = validationResults.Errors.Select(e => e.ErrorMessage).ToList()
            };

        TelnedexClient.SetHeaders();

        // The query travels as the body of a DELETE request, rebuilt for each retry attempt.
        HttpRequestMessage NewRequest() => new HttpRequestMessage
        {
            Method = HttpMethod.Delete,
            RequestUri = new Uri($"/api/{projectName}/{collectionName}", UriKind.Relative),
            Content = new StringContent(queryRequest.Serialize(), Encoding.UTF8, "application/json")
        };

        var response = await RetryPolicy.ExecuteAsync(() => HttpClient.SendAsync(NewRequest()));
        var json = await response.Content.ReadAsStringAsync();

        if (response.StatusCode != HttpStatusCode.OK)
        {
            var basicResponse = json.Deserialize<TelnedexBasicResponse?>();

            return new TelnedexDocumentCountResult
            {
                ErrorMessage = basicResponse?.Result ?? "Could not delete documents"
            };
        }

        var bulkResponse = json.Deserialize<BulkDocumentsResponseDto?>();

        if (bulkResponse is null)
            return new TelnedexDocumentCountResult { ErrorMessage = "Invalid server response" };

        return new TelnedexDocumentCountResult { Success = true, DocumentCount = bulkResponse.DocumentCount };
    }

    /// <summary>
    /// Applies a JSON Patch to every document the PatchByQuery selects and returns the count the
    /// server reports. Unlike the count and delete overloads, no query validator runs here; only an
    /// empty patch list is rejected.
    /// </summary>
    public async ValueTask<TelnedexDocumentCountResult> PatchAsync(string projectName, string collectionName, PatchByQuery patchByQuery)
    {
        if (!TelnedexClient.ProjectNameIsValid(projectName, out var projectNameErrorResult))
            return projectNameErrorResult.Adapt<TelnedexDocumentCountResult>();

        if (!TelnedexClient.CollectionNameIsValid(collectionName, out var collectionNameErrorResult))
            return collectionNameErrorResult.Adapt<TelnedexDocumentCountResult>();

        if (patchByQuery.Patch.Count == 0)
            return new TelnedexDocumentCountResult { ErrorMessage = "No patch commands to process" };

        TelnedexClient.SetHeaders();

        // The whole PatchByQuery object is serialized as plain application/json rather than the
        // json-patch media type, since the body is the wrapper object and not a bare operation
        // list.
        HttpRequestMessage NewRequest() => new HttpRequestMessage
        {
            Method = HttpMethod.Patch,
            RequestUri = new Uri($"/api/{projectName}/{collectionName}/jsonpatch", UriKind.Relative),
            Content = new StringContent(patchByQuery.Serialize(), Encoding.UTF8, "application/json")
        };

        var response = await RetryPolicy.ExecuteAsync(() => HttpClient.SendAsync(NewRequest()));
        var json = await response.Content.ReadAsStringAsync();

        if (response.StatusCode != HttpStatusCode.OK)
        {
            var basicResponse = json.Deserialize<TelnedexBasicResponse?>();

            return new TelnedexDocumentCountResult
            {
                ErrorMessage = basicResponse?.Result ?? "Could not patch documents"
            };
        }

        var bulkResponse = json.Deserialize<BulkDocumentsResponseDto?>();

        if (bulkResponse is null)
            return new TelnedexDocumentCountResult { ErrorMessage = "Invalid server response" };

        return new TelnedexDocumentCountResult { Success = true, DocumentCount = bulkResponse.DocumentCount };
    }

    /// <summary>
    /// Merge-patches every document the MergePatchByQuery selects and returns the count the server
    /// reports; only a null merge patch is rejected locally.
    /// </summary>
    public async ValueTask<TelnedexDocumentCountResult> MergePatchAsync(string projectName, string collectionName, MergePatchByQuery mergePatchByQuery)
    {
        if (!TelnedexClient.ProjectNameIsValid(projectName, out var projectNameErrorResult))
            return projectNameErrorResult.Adapt<TelnedexDocumentCountResult>();

        if (!TelnedexClient.CollectionNameIsValid(collectionName, out var collectionNameErrorResult))
            return collectionNameErrorResult.Adapt<TelnedexDocumentCountResult>();

        if (mergePatchByQuery.MergePatch is null)
            return new TelnedexDocumentCountResult { ErrorMessage = "No merge patch provided" };

        TelnedexClient.SetHeaders();

        // As with the query patch, the wrapper object goes as application/json to the collection's
        // jsonmerge route, rebuilt for each attempt.
        HttpRequestMessage NewRequest() => new HttpRequestMessage
        {
            Method = HttpMethod.Patch,
            RequestUri = new Uri($"/api/{projectName}/{collectionName}/jsonmerge", UriKind.Relative),
            Content = new StringContent(mergePatchByQuery.Serialize(), Encoding.UTF8, "application/json")
        };

        var response = await RetryPolicy.ExecuteAsync(() => HttpClient.SendAsync(NewRequest()));
        var json = await response.Content.ReadAsStringAsync();

        if (response.StatusCode != HttpStatusCode.OK)
        {
            var basicResponse = json.Deserialize<TelnedexBasicResponse?>();

            return new TelnedexDocumentCountResult
            {
                ErrorMessage = basicResponse?.Result ?? "Could not merge patch documents"
            };
        }

        var bulkResponse = json.Deserialize<BulkDocumentsResponseDto?>();

        if (bulkResponse is null)
            return new TelnedexDocumentCountResult { ErrorMessage = "Invalid server response" };

        return new TelnedexDocumentCountResult { Success = true, DocumentCount = bulkResponse.DocumentCount };
    }

    /// <summary>
    /// Stores the client whose transport, settings and validators every operation uses; nothing is
    /// copied out of it.
    /// </summary>
    public TelnedexCollectionData(TelnedexClient telnedexClient)
    {
        TelnedexClient = telnedexClient;
    }
}
