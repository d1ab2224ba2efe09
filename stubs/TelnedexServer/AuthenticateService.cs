// Stand-in for the Telnedex service: tokens, platform info and service accounts.
using Grpc.Core;
using Telnedex.Core.Entities.Authentication;
using Telnedex.Core.Entities.Requests;
using Telnedex.Core.Extensions;
using Telnedex.Core.Protos;

namespace TelnedexServer;

public sealed class AuthenticateService(StandInStore store) : GrpcAuthenticate.GrpcAuthenticateBase
{
    public override Task<AuthenticateGrpcReply> Authenticate(AuthenticateGrpcRequest request, ServerCallContext context)
    {
        return store.Run(null, _ =>
        {
            if (!store.Accounts.TryGetValue(request.Id, out var account) || account.Secret != request.Secret)
                throw new ReplyException(401, "Unknown service account id or wrong secret");
            var token = StandInStore.NewKey();
            store.Tokens[token] = account.Id;
            return new AuthenticateGrpcReply { Token = token };
        });
    }

    public override Task<AuthenticateGrpcReply> VerifyToken(VerifyTokenGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ => new AuthenticateGrpcReply { Message = "Token is valid" });
    }

    public override Task<PlatformInfoGrpcReply> GetPlatformInfo(VerifyTokenGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ => new PlatformInfoGrpcReply
        {
            Version = $"stand-in {typeof(StandInStore).Assembly.GetName().Version}",
            Environments = { store.Environments.Select(e => e.Name) }
        });
    }

    public override Task<NewServiceAccountGrpcReply> AddServiceAccount(AddServiceAccountGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            var add = request.ServiceAccountJson.Deserialize<AddServiceAccountRequest>()
                      ?? throw new ReplyException(400, "Could not read the service account");
            var account = new TelnedexServiceAccount
            {
                Id = Guid.NewGuid().ToString(), Name = add.Name, IsAdmin = add.IsAdmin, Projects = add.Projects
            };
            store.Accounts[account.Id] = account;
            return new NewServiceAccountGrpcReply { NewServiceAccountJson = StandInStore.NewKeys(account).Serialize() };
        }, adminOnly: true);
    }

    public override Task<ServiceAccountGrpcReply> GetServiceAccount(GetServiceAccountGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ => Reply(Find(request.Id)));
    }

    public override Task<ServiceAccountsGrpcReply> GetServiceAccountsByProject(GetServiceAccountsByProjectGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ => new ServiceAccountsGrpcReply
        {
            ServiceAccountsJson = store.Accounts.Values
                .Where(a => a.Projects.Contains("*") || a.Projects.Contains(request.ProjectName))
                .Select(StandInStore.ToDto).ToList().Serialize()
        }, request.ProjectName);
    }

    public override Task<ServiceAccountGrpcReply> UpdateServiceAccount(UpdateServiceAccountGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            var account = Find(request.Id);
            var update = request.UpdateJson.Deserialize<UpdateServiceAccountRequest>()
                         ?? throw new ReplyException(400, "Could not read the service account update");
            account.Name = update.Name;
            account.IsAdmin = update.IsAdmin;
            account.Projects = update.Projects;
            return Reply(account);
        }, adminOnly: true);
    }

    public override Task<NewServiceAccountGrpcReply> UpdateServiceAccountSecret(GetServiceAccountGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ => new NewServiceAccountGrpcReply
        {
            NewServiceAccountJson = StandInStore.NewKeys(Find(request.Id)).Serialize()
        }, adminOnly: true);
    }

    public override Task<ServiceAccountGrpcReply> UpdateServiceAccountProjects(UpdateServiceAccountGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            var account = Find(request.Id);
            account.Projects = request.UpdateJson.Deserialize<List<string>>()
                               ?? throw new ReplyException(400, "Could not read the project list");
            return Reply(account);
        }, adminOnly: true);
    }

    public override Task<BasicGrpcReply> DeleteServiceAccount(DeleteServiceAccountGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            store.Accounts.Remove(Find(request.Id).Id);
            return new BasicGrpcReply { Message = $"Service account {request.Id} deleted" };
        }, adminOnly: true);
    }

    private TelnedexServiceAccount Find(string id)
    {
        return store.Accounts.GetValueOrDefault(id)
               ?? throw new ReplyException(404, $"Service account {id} not found");
    }

    private static ServiceAccountGrpcReply Reply(TelnedexServiceAccount account)
    {
        return new ServiceAccountGrpcReply { ServiceAccountJson = StandInStore.ToDto(account).Serialize() };
    }
}
