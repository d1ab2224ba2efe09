/*
 * Project counterpart of the collection wrapper: each method sends a token-bearing request to the
 * projects gRPC service synchronously, with a deadline of TimeoutSeconds from now, and wraps the
 * reply in an already completed ValueTask. Failure mapping is the same for every call: a null
 * reply or a non-200 StatusCode yields the reply's code and message, or BadRequest and a default
 * text. Successful replies differ in how their JSON is handled. Add tolerates missing project
 * JSON, Get and Rename turn a project that parses to null into NoContent, GetAll parses a list,
 * and Delete returns no project.
 */
using System.Net;
using Telnedex.Core.Entities.Responses;
using Telnedex.Core.Extensions;
using Telnedex.Core.Protos;

namespace Telnedex.Client.ServiceObjects;

public sealed class TelnedexProjectManagement(TelnedexClient telnedexClient)
{
    public TelnedexClient TelnedexClient { get; } = telnedexClient;

    public ValueTask<TelnedexProjectResult> AddAsync(string newProjectName)
    {
        // The request carries only the token and the name of the project to create.
        var reply = this.TelnedexClient.GrpcProjectsClient.AddProject(new ProjectGrpcRequest
        {
            Token = this.TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = newProjectName
        }, deadline: 
        DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds));
        if (reply is null || reply.StatusCode != (int)HttpStatusCode.OK)
        {
            return ValueTask.FromResult(new TelnedexProjectResult()
            {
                StatusCode = (HttpStatusCode?) reply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = reply?.Message ?? "Could not create project"
            });
        }
        // An empty or null ProjectJson still counts as success, with Project left null, so a 200
        // result does not guarantee a project is present.
        return ValueTask.FromResult(new TelnedexProjectResult()
        {
            StatusCode = HttpStatusCode.OK,
            Project = string.IsNullOrEmpty(reply.ProjectJson) ? null : reply.ProjectJson.GetProjectFromJson()
        });
    }

    public ValueTask<TelnedexProjectResult> GetAsync(string projectName)
    {
        var reply = this.TelnedexClient.GrpcProjectsClient.GetProject(new ProjectGrpcRequest
        {
            Token = this.TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName
        }, deadline: 
        DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds));
        if (reply is null || reply.StatusCode != (int)HttpStatusCode.OK)
        {
            return ValueTask.FromResult(new TelnedexProjectResult()
            {
                StatusCode = (HttpStatusCode?) reply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = reply?.Message ?? "Could not get project"
            });
        }
        // The parsed project is checked before use, unlike in AddAsync and the collection methods.
        var project = reply.ProjectJson.GetProjectFromJson();
        if (project is null)
        {
            // A 200 reply whose JSON parses to null is reported as NoContent (204). A caller that
            // checks only for OK therefore sees this as a miss rather than as a server error.
            return ValueTask.FromResult(new TelnedexProjectResult()
            {
                StatusCode = HttpStatusCode.NoContent,
                Message = "Could not get project"
            });
        }
        return ValueTask.FromResult(new TelnedexProjectResult()
        {
            StatusCode = HttpStatusCode.OK,
            Project = project
        });
    }

    public ValueTask<TelnedexProjectsResult> GetAllAsync()
    {
        // Needs only the token; no project name is sent, and the reply holds all projects in one
        // JSON string.
        var reply = this.TelnedexClient.GrpcProjectsClient.GetAllProjects(new GetAllProjectsGrpcRequest
        {
            Token = this.TelnedexClient.TelnedexServiceSettings.ServiceAccountToken
        }, deadline: 
           DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds));
        if (reply is null || reply.StatusCode != (int)HttpStatusCode.OK)
        {
            return ValueTask.FromResult(new TelnedexProjectsResult()
            {
                StatusCode = (HttpStatusCode?) reply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = reply?.Message ?? "Could not get all projects"
            });
        }
        // ProjectsJson is parsed with no null check, so Projects holds whatever
        // GetProjectsFromJson returns for it.
        return ValueTask.FromResult(new TelnedexProjectsResult()
        {
            StatusCode = HttpStatusCode.OK,
            Projects = reply.ProjectsJson.GetProjectsFromJson()
        });
    }

    public ValueTask<TelnedexProjectResult> RenameAsync(string projectName, string newProjectName)
    {
        var reply = this.TelnedexClient.GrpcProjectsClient.RenameProject(new RenameProjectGrpcRequest()
        {
            Token = this.TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName,
            NewProjectName = newProjectName
        }, deadline: 
            DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds));
        if (reply is null || reply.StatusCode != (int)HttpStatusCode.OK)
        {
            return ValueTask.FromResult(new TelnedexProjectResult()
            {
                StatusCode = (HttpStatusCode?) reply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = reply?.Message ?? "Could not rename project"
            });
        }
        // Same null handling as GetAsync, but with a different message, so the two cases can be
        // told apart in logs.
        var project = reply.ProjectJson.GetProjectFromJson();
        if (project is null)
        {
            return ValueTask.FromResult(new TelnedexProjectResult()
            {
                StatusCode = HttpStatusCode.NoContent,
                Message = "Could not process project"
            });
        }
        return ValueTask.FromResult(new TelnedexProjectResult()
        {
            StatusCode = HttpStatusCode.OK,
            Project = project
        });
    }

    public ValueTask<TelnedexResult> DeleteAsync(string projectName)
    {
        var reply = this.TelnedexClient.GrpcProjectsClient.DeleteProject(new ProjectGrpcRequest
        {
            Token = this.TelnedexClient.TelnedexServiceSettings.ServiceAccountToken,
            ProjectName = projectName
            
        }, 
        deadline: 
        DateTime.UtcNow.AddSeconds(TelnedexServiceSettings.TimeoutSeconds));
        if (reply is null || reply.StatusCode != (int)HttpStatusCode.OK)
        {
            // The failure object is a TelnedexProjectResult returned as its base type, matching
            // the collection DeleteAsync.
            return ValueTask.FromResult<TelnedexResult>(new TelnedexProjectResult()
            {
                StatusCode = (HttpStatusCode?) reply?.StatusCode ?? HttpStatusCode.BadRequest,
                Message = reply?.Message ?? "Could not delete project"
            });
        }
        // Success carries only OK; Project stays unset, and the reply's JSON is not read.
        return ValueTask.FromResult<TelnedexResult>(new TelnedexProjectResult()
        {
            StatusCode = HttpStatusCode.OK
        });
    }
}
