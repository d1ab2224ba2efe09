/*
 * Multi-document reply for GetDocumentsByQueryAsync and SearchFulltextAsync. The documents travel
 * as one JSON string that stays empty until assigned, and StatusCode defaults to BadRequest.
 */
using System.Net;
using System.Runtime.Serialization;

namespace Telnedex.Core.Contracts;

[DataContract]
public class DocumentsReply
{
    [DataMember(Order = 1)] public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.BadRequest;

    [DataMember(Order = 2)] public string Message { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string DocumentsJson { get; set; } = string.Empty;
}
