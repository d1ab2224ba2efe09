/*
 * Replies carrying one project or a list of projects as JSON, with helpers that turn the JSON back
 * into TelnedexProject objects through the Deserialize extension. The two helpers treat absence
 * differently: GetProject returns null for an empty string, while GetProjects never returns null
 * and falls back to an empty list.
 */
using System.Collections.Generic;
using System.Net;
using System.Runtime.Serialization;
using Telnedex.Core.Entities.Projects;
using Telnedex.Core.Extensions;

namespace Telnedex.Core.Contracts;

[DataContract]
public class ProjectReply
{
    [DataMember(Order = 1)] public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.BadRequest;

    [DataMember(Order = 2)] public string Message { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string ProjectJson { get; set; } = string.Empty;

    public TelnedexProject GetProject()
    {
        return string.IsNullOrEmpty(ProjectJson)
            ? null
            : ProjectJson.Deserialize<TelnedexProject>();
    }
}

[DataContract]
public class ProjectsReply
{
    [DataMember(Order = 1)] public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.BadRequest;

    [DataMember(Order = 2)] public string Message { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string ProjectsJson { get; set; } = string.Empty;

    public List<TelnedexProject> GetProjects()
    {
        // For example, a ProjectsJson of "" yields an empty list without deserializing, and a
        // string that Deserialize turns into null also yields an empty list.
        return string.IsNullOrEmpty(ProjectsJson)
            ? new List<TelnedexProject>()
            : ProjectsJson.Deserialize<List<TelnedexProject>>() ?? new List<TelnedexProject>();
    }
}
