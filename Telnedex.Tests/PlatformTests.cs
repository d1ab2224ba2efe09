/*
 * Drives the platform-level calls through the client: initialization and reset, sign-in and token
 * checks, and the project, collection and service-account managers, plus how server errors reach
 * the caller. Most tests start from the fixture's admin client and use their own names. One test
 * builds a second client for a service account to check what that account may see. Tests in the
 * same collection run one at a time, so the database reset cannot empty data that a test running
 * beside it needs.
 */
using System.Net;
using Telnedex.Client;
using Telnedex.Core.Entities.Collections;
using Telnedex.Core.Entities.Requests;
using Telnedex.Core.Entities.Responses;
using Telnedex.Core.Protos;
using Telnedex.Core.Queries;

namespace Telnedex.Tests;

[Collection("StandIn")]
public class PlatformTests(StandInFixture standIn)
{
    [Fact]
    public async Task Initialize_KeepsKeysUnlessRegenerated_AndResetForgetsEverything()
    {
        using var client = await standIn.AdminClient();
        // Only the QA instance asks to overwrite settings, which is why only its Details list
        // holds OverwriteSettings.
        var request = new InitializeGrpcRequest { DevInstanceName = "Development", QaInstanceName = "QA", QaOverwriteSettings = true };
        var first = await client.Configuration.InitializePlatformAsync(request);
        Assert.Equal(HttpStatusCode.OK, first.StatusCode);
        Assert.Equal(["Development", "QA"], first.Environments.Select(e => e.Name));
        Assert.Equal(["OverwriteSettings"], first.Environments[1].Details!);
        Assert.StartsWith("otpauth://totp/", first.Environments[1].SuperAdminTotpQrCodeUrl);
        // The test requires the fixture's admin client to use the development super admin's id.
        Assert.Equal(client.TelnedexServiceSettings.ServiceAccountId, first.Environments[0].SuperAdminId);

        // Initializing again is allowed. With QaRegenerateKeys set, only the QA secret changes and
        // the development secret stays the same.
        request.QaRegenerateKeys = true;
        var second = await client.Configuration.InitializePlatformAsync(request);
        Assert.Equal(first.Environments[0].SuperAdminSecret, second.Environments[0].SuperAdminSecret);
        Assert.NotEqual(first.Environments[1].SuperAdminSecret, second.Environments[1].SuperAdminSecret);

        await client.Projects.AddAsync("ResetMe");
        var reset = await client.Configuration.ResetDatabaseAsync();
        Assert.Equal(HttpStatusCode.OK, reset.StatusCode);
        Assert.Contains("reset", reset.Message);
        // The reset also drops issued tokens, so this client's token is rejected, and a new admin
        // client is needed to look for the project.
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.TokenIsValidAsync()).StatusCode);
        using var again = await standIn.AdminClient();
        Assert.Equal(HttpStatusCode.NotFound, (await again.Projects.GetAsync("ResetMe")).StatusCode);
    }

    [Fact]
    public async Task Authenticate_KeepsTheToken_WhichThenChecksAndReadsPlatformInfo()
    {
        using var client = await standIn.AdminClient();
        Assert.Equal(HttpStatusCode.OK, (await client.TokenIsValidAsync()).StatusCode);
        var info = await client.GetPlatformInfoAsync();
        Assert.Equal(HttpStatusCode.OK, info.StatusCode);
        Assert.Contains("Development", info.Environments);
        Assert.False(string.IsNullOrEmpty(info.Version));

        // This is the same settings object the client reads, so changing it here changes what the
        // next call sends.
        client.TelnedexServiceSettings.ServiceAccountSecret = "wrong";
        var failed = await client.AuthenticateAsync();
        Assert.Equal(HttpStatusCode.Unauthorized, failed.StatusCode);
        // A failed sign-in leaves the old token in the settings, so a bad token has to be set by
        // hand.
        client.TelnedexServiceSettings.ServiceAccountToken = "not a token";
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.TokenIsValidAsync()).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetPlatformInfoAsync()).StatusCode);
    }

    [Fact]
    public async Task Projects_AddGetListRenameDelete()
    {
        using var client = await standIn.AdminClient();
        Assert.Equal("Sales", (await client.Projects.AddAsync("Sales")).Project!.Name);
        Assert.Equal(HttpStatusCode.OK, (await client.Projects.GetAsync("Sales")).StatusCode);
        Assert.Contains((await client.Projects.GetAllAsync()).Projects, p => p.Name == "Sales");

        var renamed = await client.Projects.RenameAsync("Sales", "Revenue");
        Assert.Equal("Revenue", renamed.Project!.Name);
        // After a rename the old name is gone rather than kept as an alias.
        Assert.Equal(HttpStatusCode.NotFound, (await client.Projects.GetAsync("Sales")).StatusCode);

        Assert.Equal(HttpStatusCode.OK, (await client.Projects.DeleteAsync("Revenue")).StatusCode);
        Assert.DoesNotContain((await client.Projects.GetAllAsync()).Projects, p => p.Name == "Revenue");
    }

    [Fact]
    public async Task Collections_AddRenameIndexRebuildDelete()
    {
        using var client = await standIn.AdminClient();
        await client.Projects.AddAsync("Library");
        // A new project holds no collections, so the added one is the only one.
        Assert.Equal("Books", Assert.Single((await client.Collections.AddAsync("Library", "Books")).Project!.Collections).Name);
        Assert.Equal("Titles", (await client.Collections.RenameAsync("Library", "Books", "Titles")).Project!.Collections[0].Name);

        var index = new TelnedexComputedColumn { Name = "year", JsonPath = "$.year", SqlDataType = TelnedexQuerySqlDataTypes.Int };
        var indexed = await client.Collections.UpdateIndexesAsync("Library", "Titles", [index]);
        var kept = Assert.Single(indexed.Project!.Collections[0].Indexes);
        // The stored index echoes the name and path it was given, with its type reported as "int".
        Assert.Equal(("year", "$.year", "int"), (kept.Name, kept.JsonPath, kept.SqlDataType));
        Assert.Empty((await client.Collections.DeleteIndexesAsync("Library", "Titles")).Project!.Collections[0].Indexes);

        Assert.Equal(HttpStatusCode.OK, (await client.Collections.RebuildFulltextCatalogAsync("Library", "Titles")).StatusCode);
        // Books was renamed to Titles, so the old name no longer finds a collection.
        Assert.Equal(HttpStatusCode.NotFound, (await client.Collections.RebuildFulltextCatalogAsync("Library", "Books")).StatusCode);

        // The cast exposes Project on the delete result, and it throws if the returned object is
        // of another type.
        var deleted = (TelnedexProjectResult)await client.Collections.DeleteAsync("Library", "Titles");
        Assert.Empty(deleted.Project!.Collections);
    }

    [Fact]
    public async Task ServiceAccounts_AddGetListUpdateRenewSecretSetProjectsDelete()
    {
        using var admin = await standIn.AdminClient();
        await admin.Projects.AddAsync("Billing");
        await admin.Projects.AddAsync("Shipping");
        // The new account is given Billing only, and its secret and TOTP code come back in this
        // reply.
        var added = await admin.ServiceAccounts.AddAsync(new AddServiceAccountRequest { Name = "reporter", Projects = ["Billing"] });
        var account = added.ServiceAccount!;
        Assert.False(string.IsNullOrEmpty(account.Secret));
        Assert.False(string.IsNullOrEmpty(account.TotpTextCode));

        Assert.Equal("reporter", (await admin.ServiceAccounts.GetAsync(account.Id)).ServiceAccount!.Name);
        Assert.Contains((await admin.ServiceAccounts.GetAllByProjectAsync("Billing")).ServiceAccounts, a => a.Id == account.Id);
        Assert.DoesNotContain((await admin.ServiceAccounts.GetAllByProjectAsync("Shipping")).ServiceAccounts, a => a.Id == account.Id);

        var updated = await admin.ServiceAccounts.UpdateAsync(account.Id, new UpdateServiceAccountRequest { Name = "auditor", Projects = ["Billing"] });
        Assert.Equal("auditor", updated.ServiceAccount!.Name);
        var renewed = await admin.ServiceAccounts.UpdateSecretAsync(account.Id);
        // Renewing returns a new secret, which the account's own client below must use.
        Assert.NotEqual(account.Secret, renewed.ServiceAccount!.Secret);

        // The account itself signs in with its new secret and sees only its projects.
        using var own = new TelnedexClient(new TelnedexServiceSettings
        {
            Url = standIn.Url, ServiceAccountId = account.Id, ServiceAccountSecret = renewed.ServiceAccount.Secret
        });
        Assert.Equal(HttpStatusCode.OK, (await own.AuthenticateAsync()).StatusCode);
        Assert.Equal(["Billing"], (await own.Projects.GetAllAsync()).Projects.Select(p => p.Name));
        // Reading an unassigned project or adding a project answers Forbidden, unlike a bad token,
        // which gives Unauthorized.
        Assert.Equal(HttpStatusCode.Forbidden, (await own.Projects.GetAsync("Shipping")).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await own.Projects.AddAsync("Mine")).StatusCode);

        // Access is replaced, not extended. The client signed in earlier sees Shipping at once, so
        // access is checked on each call rather than fixed at sign-in.
        var access = await admin.ServiceAccounts.UpdateProjectAccessAsync(account.Id, ["Shipping"]);
        Assert.Equal(["Shipping"], access.ServiceAccount!.Projects);
        Assert.Equal(HttpStatusCode.OK, (await own.Projects.GetAsync("Shipping")).StatusCode);

        Assert.Equal(HttpStatusCode.OK, (await admin.ServiceAccounts.DeleteAsync(account.Id)).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await admin.ServiceAccounts.GetAsync(account.Id)).StatusCode);
        // Deleting the account also invalidates the token held by its own client.
        Assert.Equal(HttpStatusCode.Unauthorized, (await own.TokenIsValidAsync()).StatusCode);
    }

    [Fact]
    public async Task Errors_ComeBackAsTheServersCodeAndMessage()
    {
        using var client = await standIn.AdminClient();
        var invalid = await client.Projects.AddAsync("bad name");
        Assert.Equal(HttpStatusCode.BadRequest, invalid.StatusCode);
        // The message is the one TelnedexValidators builds for the label "Project name", passed
        // through unchanged.
        Assert.Equal("Project name may only hold letters, digits and '_': bad name", invalid.Message);

        await client.Projects.AddAsync("Twice");
        Assert.Equal(HttpStatusCode.Conflict, (await client.Projects.AddAsync("Twice")).StatusCode);
        var missing = await client.Collections.AddAsync("Nowhere", "Things");
        Assert.Equal((HttpStatusCode.NotFound, "Project Nowhere not found"), (missing.StatusCode, missing.Message));

        client.TelnedexServiceSettings.ServiceAccountToken = "stale";
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.Projects.GetAllAsync()).StatusCode);
        // Even a made-up account id gives Unauthorized rather than NotFound, so the token is
        // checked before the request's own data.
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.ServiceAccounts.DeleteAsync("anyone")).StatusCode);
    }
}
