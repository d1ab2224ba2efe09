// A short tour of the Telnedex client: dotnet run --project example/TelnedexExample -- http://127.0.0.1:5080
using Telnedex.Client;
using Telnedex.Core.Entities.Requests;
using Telnedex.Core.Protos;

// The first command-line argument, when given, sets the service address; otherwise a fixed local
// one is used.
var settings = new TelnedexServiceSettings { Url = args.Length > 0 ? args[0] : "http://127.0.0.1:5080" };
// The client keeps this same settings object, so filling in the id and secret after construction
// still reaches it.
using var client = new TelnedexClient(settings);

var init = await client.Configuration.InitializePlatformAsync(new InitializeGrpcRequest { DevInstanceName = "Development" });
Console.WriteLine($"Initialize: {init.StatusCode} {init.Message}");
// First throws if no environment named Development came back, for example when initialization
// failed.
var development = init.Environments.First(e => e.Name == "Development");
settings.ServiceAccountId = development.SuperAdminId;
settings.ServiceAccountSecret = development.SuperAdminSecret;
Console.WriteLine($"Authenticate: {(await client.AuthenticateAsync()).StatusCode}");

var project = await client.Projects.AddAsync("Example");
Console.WriteLine($"Add project: {project.StatusCode} {project.Message}");
var collection = await client.Collections.AddAsync("Example", "People");
Console.WriteLine($"Add collection: {collection.StatusCode} {collection.Message}");

// These objects have no Id, so the service assigns one to each, as the document tests show.
var people = new[] { new { Name = "Ada", Age = 36 }, new { Name = "Alan", Age = 41 }, new { Name = "Grace", Age = 85 } };
var added = await client.Documents.BulkAddAsync("Example", "People", people.ToList());
Console.WriteLine($"Bulk add: {added.StatusCode} {added.DocumentCount} {added.Message}");

// Ages 85 and 41 match, so the query lists those two, oldest first, and the count is 2.
var query = new QueryRequest { NativeQuery = "json_extract(Document, '$.age') > 40", NativeOrderBy = "json_extract(Document, '$.age') DESC" };
var found = await client.Documents.GetAsync("Example", "People", query);
Console.WriteLine($"Query: {found.StatusCode} {found.JsonDocuments}{found.Message}");
var count = await client.Documents.CountAsync("Example", "People", query);
Console.WriteLine($"Count: {count.StatusCode} {count.DocumentCount}{count.Message}");
