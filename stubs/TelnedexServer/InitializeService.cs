// Stand-in for the Telnedex service: platform set-up and reset.
using Grpc.Core;
using Telnedex.Core.Entities.Authentication;
using Telnedex.Core.Entities.Configuration;
using Telnedex.Core.Extensions;
using Telnedex.Core.Protos;

namespace TelnedexServer;

public sealed class InitializeService(StandInStore store) : GrpcInitialize.GrpcInitializeBase
{
    /// <summary>
    /// One environment per instance name in the request, each with a super admin service account.
    /// An existing environment keeps its keys unless its RegenerateKeys flag is set.
    /// </summary>
    public override Task<InitializeGrpcReply> Initialize(InitializeGrpcRequest request, ServerCallContext context)
    {
        return store.Run(null, _ =>
        {
            Setup(request.DevInstanceName, request.DevRegenerateKeys, request.DevOverwriteSettings, request.DevEnableSystemCache);
            Setup(request.StagingInstanceName, request.StagingRegenerateKeys, request.StagingOverwriteSettings, request.StagingEnableSystemCache);
            Setup(request.QaInstanceName, request.QaRegenerateKeys, request.QaOverwriteSettings, request.QaEnableSystemCache);
            Setup(request.ProdInstanceName, request.ProdRegenerateKeys, request.ProdOverwriteSettings, request.ProdEnableSystemCache);
            return new InitializeGrpcReply { EnvironmentsJson = store.Environments.Serialize() };
        });
    }

    private void Setup(string name, bool regenerateKeys, bool overwriteSettings, bool enableSystemCache)
    {
        if (string.IsNullOrEmpty(name))
            return;
        var environment = store.Environments.FirstOrDefault(e => e.Name == name);
        if (environment is null)
        {
            environment = new SuperAdminEnvironment { Name = name };
            store.Environments.Add(environment);
        }
        environment.Details = [];
        if (regenerateKeys) environment.Details.Add("RegenerateKeys");
        if (overwriteSettings) environment.Details.Add("OverwriteSettings");
        if (enableSystemCache) environment.Details.Add("EnableSystemCache");
        if (store.Accounts.ContainsKey(environment.SuperAdminId) && !regenerateKeys)
            return;
        store.Accounts.Remove(environment.SuperAdminId);
        var account = new TelnedexServiceAccount
        {
            Id = Guid.NewGuid().ToString(), Name = $"{name} super admin", IsAdmin = true, Projects = ["*"]
        };
        var keys = StandInStore.NewKeys(account);
        store.Accounts[account.Id] = account;
        environment.SuperAdminId = account.Id;
        environment.SuperAdminSecret = keys.Secret;
        environment.SuperAdminTotpTextCode = keys.TotpTextCode!;
        environment.SuperAdminTotpQrCodeUrl = keys.TotpQrCodeUrl!;
    }

    public override Task<InitializeBasicGrpcReply> ResetDatabase(ResetGrpcRequest request, ServerCallContext context)
    {
        return store.Run(null, _ =>
        {
            store.Environments.Clear();
            store.Accounts.Clear();
            store.Tokens.Clear();
            store.Projects.Clear();
            store.Execute("DELETE FROM Documents");
            return new InitializeBasicGrpcReply
            {
                Message = "Database reset: projects, documents, service accounts and tokens are gone"
            };
        });
    }
}
