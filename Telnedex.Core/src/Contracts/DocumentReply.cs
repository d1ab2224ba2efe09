/*
 * Single-document reply for get, add, replace and both per-Id patch operations. DocumentJson stays
 * empty and StatusCode stays BadRequest until a handler assigns them.
 */
using System.Net;
using System.Runtime.Serialization;

namespace Telnedex.Core.Contracts;

[DataContract]
public class DocumentReply
{
    [DataMember(Order = 1)] public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.BadRequest;

    [DataMember(Order = 2)] public string Message { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string DocumentJson { get; set; } = string.Empty;
}
