/*
 * Reply carrying one service account as JSON, returned by the get and update operations. The same
 * ServiceAccountJson can be read either as a TelnedexServiceAccount or as a
 * ServiceAccountResponseDto. Both readers return null when the string is null or empty, and
 * otherwise defer to the Deserialize extension.
 */
using System.Net;
using System.Runtime.Serialization;
using Telnedex.Core.Entities.Authentication;
using Telnedex.Core.Entities.Responses;
using Telnedex.Core.Extensions;

namespace Telnedex.Core.Contracts;

[DataContract]
public class ServiceAccountReply
{
    [DataMember(Order = 1)] public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.BadRequest;

    [DataMember(Order = 2)] public string Message { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string ServiceAccountJson { get; set; } = string.Empty;

    public TelnedexServiceAccount GetServiceAccount()
    {
        return string.IsNullOrEmpty(ServiceAccountJson)
            ? null
            : ServiceAccountJson.Deserialize<TelnedexServiceAccount>();
    }

    public ServiceAccountResponseDto GetServiceAccountDto()
    {
        return string.IsNullOrEmpty(ServiceAccountJson)
            ? null
            : ServiceAccountJson.Deserialize<ServiceAccountResponseDto>();
    }
}
