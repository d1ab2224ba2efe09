/*
 * Reply carrying a count, returned by the delete, count, bulk-add and by-query patch operations of
 * IGrpcDocumentService. DocumentCount is 0 and StatusCode is BadRequest until assigned.
 */
using System.Net;
using System.Runtime.Serialization;

namespace Telnedex.Core.Contracts;

[DataContract]
public class DocumentCountReply
{
    [DataMember(Order = 1)] public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.BadRequest;

    [DataMember(Order = 2)] public string Message { get; set; } = string.Empty;

    [DataMember(Order = 3)] public long DocumentCount { get; set; } = 0;
}
