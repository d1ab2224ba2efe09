// Stand-in for the Telnedex service: the state of one server instance. Accounts, tokens and
// projects live in memory; documents in an in-memory SQLite database.
using System.Security.Cryptography;
using Google.Protobuf;
using Microsoft.Data.Sqlite;
using OtpNet;
using Telnedex.Core.Entities.Authentication;
using Telnedex.Core.Entities.Collections;
using Telnedex.Core.Entities.Configuration;
using Telnedex.Core.Entities.Projects;
using Telnedex.Core.Entities.Responses;

namespace TelnedexServer;

/// <summary>
/// Ends a call with an HTTP-style status code and message in the reply.
/// </summary>
public sealed class ReplyException(int statusCode, string message) : Exception(message)
{
    public int StatusCode { get; } = statusCode;
}

public sealed class StandInStore : IDisposable
{
    public List<SuperAdminEnvironment> Environments { get; } = [];
    public Dictionary<string, TelnedexServiceAccount> Accounts { get; } = [];
    public Dictionary<string, string> Tokens { get; } = [];
    public Dictionary<string, TelnedexProject> Projects { get; } = [];
    public SqliteConnection Documents { get; } = new("Data Source=:memory:");

    public StandInStore()
    {
        Documents.Open();
        Execute("CREATE TABLE Documents (Project TEXT NOT NULL, Collection TEXT NOT NULL, Id TEXT NOT NULL, " +
                "Document TEXT NOT NULL, PRIMARY KEY (Project, Collection, Id))");
    }

    /// <summary>
    /// Runs one call under the store's lock. A token is checked unless it is null; a project name
    /// also checks the caller's access and that the project (and collection) exists. The reply
    /// gets status 200 unless the work throws a ReplyException; bad SQL, JSON or JSON paths give 400.
    /// </summary>
    public Task<T> Run<T>(string? token, Func<TelnedexServiceAccount?, T> work, string? projectName = null,
        string? collectionName = null, bool adminOnly = false) where T : IMessage<T>, new()
    {
        lock (this)
        {
            T reply;
            try
            {
                var account = token is null ? null : Authorize(token, projectName, adminOnly);
                if (collectionName is not null)
                    GetCollection(projectName!, collectionName);
                reply = work(account);
                reply.Descriptor.Fields[1].Accessor.SetValue(reply, 200);
            }
            catch (ReplyException e)
            {
                reply = Answer<T>(e.StatusCode, e.Message);
            }
            catch (Exception e) when (e is SqliteException or System.Text.Json.JsonException)
            {
                reply = Answer<T>(400, e.Message);
            }
            return Task.FromResult(reply);
        }
    }

    private static T Answer<T>(int statusCode, string message) where T : IMessage<T>, new()
    {
        var reply = new T();
        reply.Descriptor.Fields[1].Accessor.SetValue(reply, statusCode);
        reply.Descriptor.Fields[2].Accessor.SetValue(reply, message);
        return reply;
    }

    private TelnedexServiceAccount Authorize(string token, string? projectName, bool adminOnly)
    {
        if (!Tokens.TryGetValue(token, out var id) || !Accounts.TryGetValue(id, out var account))
            throw new ReplyException(401, "Unknown or expired token");
        if (adminOnly && !account.IsAdmin)
            throw new ReplyException(403, "Only an admin service account may do this");
        if (projectName is null)
            return account;
        if (!MaySee(account, projectName))
            throw new ReplyException(403, $"No access to project {projectName}");
        GetProject(projectName);
        return account;
    }

    public static bool MaySee(TelnedexServiceAccount account, string projectName)
    {
        return account.IsAdmin || account.Projects.Contains("*") || account.Projects.Contains(projectName);
    }

    public TelnedexProject GetProject(string projectName)
    {
        return Projects.GetValueOrDefault(projectName)
               ?? throw new ReplyException(404, $"Project {projectName} not found");
    }

    public TelnedexCollection GetCollection(string projectName, string collectionName)
    {
        return GetProject(projectName).Collections.FirstOrDefault(c => c.Name == collectionName)
               ?? throw new ReplyException(404, $"Collection {collectionName} not found in project {projectName}");
    }

    public static string NewKey(int bytes = 32) => Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes));

    /// <summary>
    /// Gives the account a new secret and TOTP code and returns it in the shape shown once.
    /// </summary>
    public static NewServiceAccountResponseDto NewKeys(TelnedexServiceAccount account)
    {
        account.Secret = NewKey();
        account.TotpTextCode = Base32Encoding.ToString(KeyGeneration.GenerateRandomKey(20));
        return new NewServiceAccountResponseDto
        {
            Id = account.Id, Name = account.Name, Secret = account.Secret, IsAdmin = account.IsAdmin,
            Projects = account.Projects, TotpTextCode = account.TotpTextCode,
            TotpQrCodeUrl = $"otpauth://totp/Telnedex:{Uri.EscapeDataString(account.Name)}" +
                            $"?secret={account.TotpTextCode}&issuer=Telnedex"
        };
    }

    public static ServiceAccountResponseDto ToDto(TelnedexServiceAccount account)
    {
        return new ServiceAccountResponseDto
        {
            Id = account.Id, Name = account.Name, IsAdmin = account.IsAdmin, Projects = account.Projects
        };
    }

    /// <summary>
    /// Runs a statement whose values are all parameters (name, value pairs); returns the rows changed.
    /// </summary>
    public int Execute(string sql, params object?[] parameters)
    {
        using var command = Command(sql, parameters);
        return command.ExecuteNonQuery();
    }

    public SqliteCommand Command(string sql, params object?[] parameters)
    {
        var command = Documents.CreateCommand();
        command.CommandText = sql;
        for (var i = 0; i < parameters.Length; i += 2)
            command.Parameters.AddWithValue((string)parameters[i]!, parameters[i + 1] ?? DBNull.Value);
        return command;
    }

    public void Dispose() => Documents.Dispose();
}
