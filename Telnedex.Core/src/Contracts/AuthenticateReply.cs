/*
 * Reply to AuthenticateAsync and VerifyTokenAsync. StatusCode starts as BadRequest, so a reply
 * left unset reports failure, and Token stays empty until assigned.
 */
using System.Net;
using System.Runtime.Serialization;

namespace Telnedex.Core.Contracts;

[DataContract]
public class AuthenticateReply
{
    [DataMember(Order = 1)] public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.BadRequest;

    [DataMember(Order = 2)] public string Message { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string Token { get; set; } = string.Empty;
}
