/*
 * Request messages for IGrpcProjectsService, each led by Token at Order 1. RenameProjectCr
 * identifies the project by its current ProjectName and carries the target name in NewProjectName.
 */
using System.Runtime.Serialization;

namespace Telnedex.Core.Contracts;

[DataContract]
public class ProjectCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;

    [DataMember(Order = 2)] public string ProjectName { get; set; } = string.Empty;
}

[DataContract]
public class GetAllProjectsCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;
}

[DataContract]
public class RenameProjectCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;

    [DataMember(Order = 2)] public string ProjectName { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string NewProjectName { get; set; } = string.Empty;
}
