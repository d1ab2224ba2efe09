/*
 * Status-and-message reply whose payload is a single JSON string, SearchResultsJson, which stays
 * empty until assigned. StatusCode starts as BadRequest.
 */
using System.Net;
using System.Runtime.Serialization;

namespace Telnedex.Core.Contracts;

[DataContract]
public class SearchResultsReply
{
    [DataMember(Order = 1)] public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.BadRequest;

    [DataMember(Order = 2)] public string Message { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string SearchResultsJson { get; set; } = string.Empty;
}
