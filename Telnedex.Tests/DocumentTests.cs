/*
 * Exercises the client's document calls, from single adds through bulk, query and full-text
 * operations. Each test builds its own project holding a People collection and asserts on the
 * exact JSON, status codes and counts that come back. Tests in the same collection do not run in
 * parallel, and the distinct project names keep each test's documents apart.
 */
using System.Net;
using System.Text.Json.Nodes;
using Telnedex.Client;
using Telnedex.Core.Entities.Json;
using Telnedex.Core.Entities.Requests;

namespace Telnedex.Tests;

[Collection("StandIn")]
public class DocumentTests(StandInFixture standIn)
{
    /// <summary>
    /// The properties come back as camelCase keys in declaration order, which the exact JSON
    /// assertions depend on; renaming or reordering them breaks those strings.
    /// </summary>
    public sealed record Person(string Id, string Name, int Age, string City);

    /// <summary>
    /// Ages 36, 41 and 85 give exactly two matches for the over-40 queries, and only id 1 has
    /// London as its city, which the full-text test relies on.
    /// </summary>
    private static readonly List<Person> People =
    [
        new("1", "Ada", 36, "London"), new("2", "Alan", 41, "Wilmslow"), new("3", "Grace", 85, "Arlington")
    ];

    /// <summary>
    /// An admin client with a new project of that name holding the collection "People".
    /// </summary>
    private async Task<TelnedexClient> ClientWithPeople(string projectName, bool addPeople = true)
    {
        // The add results are not checked, so a setup failure shows up only when a later assertion
        // fails.
        var client = await standIn.AdminClient();
        await client.Projects.AddAsync(projectName);
        await client.Collections.AddAsync(projectName, "People");
        if (addPeople)
            await client.Documents.BulkAddAsync(projectName, "People", People);
        return client;
    }

    [Fact]
    public async Task SingleDocuments_AddGetReplaceDelete()
    {
        using var client = await ClientWithPeople("Single", addPeople: false);
        var documents = client.Documents;
        Assert.Equal("{\"id\":\"1\",\"name\":\"Ada\",\"age\":36,\"city\":\"London\"}",
            (await documents.AddAsync("Single", "People", People[0])).JsonDocument);
        // An object with no Id gets one generated by the service; the test checks only that it
        // parses as a GUID.
        var generated = JsonNode.Parse((await documents.AddAsync("Single", "People", new { Name = "Anon" })).JsonDocument!)!;
        Assert.True(Guid.TryParse(generated["id"]!.ToString(), out _));
        Assert.Equal(HttpStatusCode.Conflict, (await documents.AddAsync("Single", "People", People[0])).StatusCode);

        // A single get with a JSON path returns the bare value without quotes, whereas the list
        // gets in Query_OrdersPagesAndCounts return a JSON array of values.
        Assert.Equal("Ada", (await documents.GetAsync("Single", "People", "1", "$.name")).JsonDocument);
        await documents.ReplaceAsync("Single", "People", People[0] with { City = "Paris" });
        Assert.Contains("\"city\":\"Paris\"", (await documents.GetAsync("Single", "People", "1")).JsonDocument);
        // Id 2 was never added in this test, so replace does not insert it and answers NotFound.
        Assert.Equal(HttpStatusCode.NotFound, (await documents.ReplaceAsync("Single", "People", People[1])).StatusCode);

        Assert.Equal(1, (await documents.DeleteAsync("Single", "People", "1")).DocumentCount);
        Assert.Equal(HttpStatusCode.NotFound, (await documents.GetAsync("Single", "People", "1")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await documents.DeleteAsync("Single", "People", "1")).StatusCode);
    }

    [Fact]
    public async Task OneDocument_PatchMergePatchModify()
    {
        using var client = await ClientWithPeople("Change");
        var documents = client.Documents;
        // The string "37" goes out recast to the number its ValueType names.
        var patched = await documents.PatchAsync("Change", "People", "1",
        [
            new JsonPatchOperation { Op = JsonPatchOp.Replace, Path = "/age", Value = "37", ValueType = "Int32" },
            new JsonPatchOperation { Op = JsonPatchOp.Remove, Path = "/city" }
        ]);
        Assert.Equal("{\"id\":\"1\",\"name\":\"Ada\",\"age\":37}", patched.JsonDocument);
        var failed = await documents.PatchAsync("Change", "People", "1",
            [new JsonPatchOperation { Op = JsonPatchOp.Remove, Path = "/missing" }]);
        // Removing a path the document lacks is a JSON Patch error, so the whole request answers
        // BadRequest.
        Assert.Equal(HttpStatusCode.BadRequest, failed.StatusCode);

        // In a merge patch a null deletes the member, so age goes and city is added back. The int?
        // cast is needed because an anonymous type property cannot be a bare null.
        var merged = await documents.MergePatchAsync("Change", "People", "1", new { City = "Paris", Age = (int?)null });
        Assert.Equal("{\"id\":\"1\",\"name\":\"Ada\",\"city\":\"Paris\"}", merged.JsonDocument);

        var modified = await documents.ModifyAsync("Change", "People", "1", new JsonModifyRequest { Path = "$.score", Value = 9.5 });
        // Modify sets the value at the path and creates the member when it is missing, which puts
        // it after the existing keys.
        Assert.EndsWith(",\"score\":9.5}", modified.JsonDocument);
        Assert.Equal(HttpStatusCode.NotFound,
            (await documents.ModifyAsync("Change", "People", "9", new JsonModifyRequest { Path = "$.x", Value = 1 })).StatusCode);
    }

    [Fact]
    public async Task BulkAdd_StoresEveryDocument_OrNoneWhenAnIdIsTaken()
    {
        using var client = await ClientWithPeople("Bulk", addPeople: false);
        Assert.Equal(3, (await client.Documents.BulkAddAsync("Bulk", "People", People)).DocumentCount);
        // Id 4 is new but id 1 is taken, so the batch fails with Conflict and the count stays 3:
        // id 4 was not stored either.
        var repeated = await client.Documents.BulkAddAsync("Bulk", "People", [new Person("4", "Linus", 30, "Helsinki"), People[0]]);
        Assert.Equal(HttpStatusCode.Conflict, repeated.StatusCode);
        Assert.Equal(3, (await client.Documents.CountAsync("Bulk", "People")).DocumentCount);
    }

    [Fact]
    public async Task Query_OrdersPagesAndCounts()
    {
        using var client = await ClientWithPeople("Query");
        var query = new QueryRequest
        {
            NativeQuery = "json_extract(Document, '$.age') > 40",
            NativeOrderBy = "json_extract(Document, '$.age') DESC",
            Page = 2,
            PerPage = 1
        };
        // Sorted by age descending, the matches are id 3 (85) and then id 2 (41). With one per
        // page, page 2 holds id 2, and the path reduces it to its name.
        Assert.Equal("[\"Alan\"]", (await client.Documents.GetAsync("Query", "People", query, "$.name")).JsonDocuments);
        query.Page = 1;
        Assert.StartsWith("[{\"id\":\"3\"", (await client.Documents.GetAsync("Query", "People", query)).JsonDocuments);
        // The count ignores paging: both matches are counted even though PerPage is 1.
        Assert.Equal(2, (await client.Documents.CountAsync("Query", "People", query)).DocumentCount);

        var invalid = await client.Documents.GetAsync("Query", "People", new QueryRequest { Page = 0 });
        Assert.Equal((HttpStatusCode.BadRequest, "Page number must be greater than 0"), (invalid.StatusCode, invalid.Message));
        var badSql = await client.Documents.CountAsync("Query", "People", new QueryRequest { NativeQuery = "no_such_function(1)" });
        Assert.Equal(HttpStatusCode.BadRequest, badSql.StatusCode);
    }

    [Fact]
    public async Task ByQuery_PatchMergePatchDelete()
    {
        using var client = await ClientWithPeople("ByQuery");
        var documents = client.Documents;
        const string over40 = "json_extract(Document, '$.age') > 40";
        var patched = await documents.PatchAsync("ByQuery", "People", new PatchByQueryRequest
        {
            NativeQuery = over40,
            Patch = [new JsonPatchOperation { Op = JsonPatchOp.Add, Path = "/senior", Value = true }]
        });
        Assert.Equal(2, patched.DocumentCount);
        // The filter compares the added true with 1, so json_extract must yield 1 for a JSON true
        // for both documents to match.
        var merged = await documents.MergePatchAsync("ByQuery", "People", new MergePatchByQueryRequest
        {
            NativeQuery = "json_extract(Document, '$.senior') = 1", MergePatch = new { City = "Rome" }
        });
        Assert.Equal(2, merged.DocumentCount);
        // Ordered by Id, only id 1 keeps its city; ids 2 and 3 were merged to Rome.
        Assert.Equal("[\"London\",\"Rome\",\"Rome\"]",
            (await documents.GetAsync("ByQuery", "People", new QueryRequest { NativeOrderBy = "Id" }, "$.city")).JsonDocuments);

        Assert.Equal(2, (await documents.DeleteAsync("ByQuery", "People", new QueryRequest { NativeQuery = over40 })).DocumentCount);
        Assert.Equal(1, (await documents.CountAsync("ByQuery", "People")).DocumentCount);
    }

    [Fact]
    public async Task SearchFulltext_FindsThePhraseAtThePathsOrAnywhere()
    {
        using var client = await ClientWithPeople("Search");
        // The test requires "LOND", a shorter and differently cased phrase, to find London in
        // $.city.
        var atCity = await client.Documents.SearchFulltextAsync("Search", "People", "LOND", ["$.city"]);
        Assert.StartsWith("[{\"id\":\"1\"", atCity.JsonDocuments);
        Assert.Equal("[]", (await client.Documents.SearchFulltextAsync("Search", "People", "London", ["$.name"])).JsonDocuments);
        // An empty path list searches the whole document. All three people contain an "a", so
        // maxCount 2 is what trims the result to two.
        var anywhere = await client.Documents.SearchFulltextAsync("Search", "People", "a", [], maxCount: 2);
        Assert.Equal(2, JsonNode.Parse(anywhere.JsonDocuments!)!.AsArray().Count);
    }

    [Fact]
    public async Task NothingToSend_IsTheClientsOwnBadRequest()
    {
        using var client = await ClientWithPeople("Unsent", addPeople: false);
        var cycle = new List<object>();
        // The list contains itself, so serializing it cannot finish; the client turns that into
        // its own BadRequest with a fixed message.
        cycle.Add(cycle);
        var result = await client.Documents.AddAsync("Unsent", "People", cycle);
        Assert.Equal((HttpStatusCode.BadRequest, "Could not serialize document"), (result.StatusCode, result.Message));
        Assert.Equal(HttpStatusCode.NotFound, (await client.Documents.AddAsync("Unsent", "Nothing", People[0])).StatusCode);
    }
}
