/*
 * Reply to InitializeAsync. The environment data comes back as one JSON string in
 * EnvironmentsJson, empty until assigned, and StatusCode starts as BadRequest.
 */
using System.Net;
using System.Runtime.Serialization;

namespace Telnedex.Core.Contracts;

[DataContract]
public class InitializeReply
{
    [DataMember(Order = 1)] public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.BadRequest;

    [DataMember(Order = 2)] public string Message { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string EnvironmentsJson { get; set; } = string.Empty;
}
