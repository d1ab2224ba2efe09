// Stand-in for the Telnedex service: projects.
using Grpc.Core;
using Telnedex.Core.Entities.Projects;
using Telnedex.Core.Extensions;
using Telnedex.Core.Protos;
using Telnedex.Core.Validators;

namespace TelnedexServer;

public sealed class ProjectsService(StandInStore store) : GrpcProjects.GrpcProjectsBase
{
    public override Task<ProjectGrpcReply> AddProject(ProjectGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            var project = Validated(request.ProjectName);
            store.Projects[project.Name] = project;
            return new ProjectGrpcReply { ProjectJson = project.Serialize() };
        }, adminOnly: true);
    }

    public override Task<ProjectGrpcReply> GetProject(ProjectGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ => new ProjectGrpcReply
        {
            ProjectJson = store.GetProject(request.ProjectName).Serialize()
        }, request.ProjectName);
    }

    public override Task<ProjectsGrpcReply> GetAllProjects(GetAllProjectsGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, account => new ProjectsGrpcReply
        {
            ProjectsJson = store.Projects.Values.Where(p => StandInStore.MaySee(account!, p.Name)).ToList().Serialize()
        });
    }

    /// <summary>
    /// The project's documents and the service accounts' access move to the new name.
    /// </summary>
    public override Task<ProjectGrpcReply> RenameProject(RenameProjectGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            var project = Validated(request.NewProjectName);
            project.Collections = store.GetProject(request.ProjectName).Collections;
            store.Projects.Remove(request.ProjectName);
            store.Projects[project.Name] = project;
            store.Execute("UPDATE Documents SET Project = @new WHERE Project = @old",
                "@new", project.Name, "@old", request.ProjectName);
            foreach (var projects in store.Accounts.Values.Select(a => a.Projects))
            {
                if (projects.Remove(request.ProjectName))
                    projects.Add(project.Name);
            }
            return new ProjectGrpcReply { ProjectJson = project.Serialize() };
        }, request.ProjectName);
    }

    public override Task<BasicGrpcReply> DeleteProject(ProjectGrpcRequest request, ServerCallContext context)
    {
        return store.Run(request.Token, _ =>
        {
            store.Projects.Remove(request.ProjectName);
            store.Execute("DELETE FROM Documents WHERE Project = @project", "@project", request.ProjectName);
            return new BasicGrpcReply { Message = $"Project {request.ProjectName} deleted" };
        }, request.ProjectName);
    }

    /// <summary>
    /// A new project of that name: 400 with ProjectValidator's messages, 409 if the name is taken.
    /// </summary>
    private TelnedexProject Validated(string name)
    {
        var project = new TelnedexProject { Name = name };
        var validation = new ProjectValidator().Validate(project);
        if (!validation.IsValid)
            throw new ReplyException(400, string.Join("; ", validation.Errors.Select(e => e.ErrorMessage)));
        if (store.Projects.ContainsKey(name))
            throw new ReplyException(409, $"Project {name} exists already");
        return project;
    }
}
