/*
 * Reply carrying a list of service accounts as one JSON string, returned by
 * GetServiceAccountsByProjectAsync. The two readers parse the same string into entities or into
 * response DTOs and, unlike the single-account reply, never return null.
 */
using System.Collections.Generic;
using System.Net;
using System.Runtime.Serialization;
using Telnedex.Core.Entities.Authentication;
using Telnedex.Core.Entities.Responses;
using Telnedex.Core.Extensions;

namespace Telnedex.Core.Contracts;

[DataContract]
public class ServiceAccountsReply
{
    [DataMember(Order = 1)] public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.BadRequest;

    [DataMember(Order = 2)] public string Message { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string ServiceAccountsJson { get; set; } = string.Empty;

    public List<TelnedexServiceAccount> GetServiceAccounts()
    {
        // An empty string skips deserializing, and a null result from Deserialize is replaced by
        // an empty list, so callers can iterate without a null check.
        return string.IsNullOrEmpty(ServiceAccountsJson)
            ? new List<TelnedexServiceAccount>()
            : ServiceAccountsJson.Deserialize<List<TelnedexServiceAccount>>()
              ?? new List<TelnedexServiceAccount>();
    }

    public List<ServiceAccountResponseDto> GetServiceAccountDtos()
    {
        return string.IsNullOrEmpty(ServiceAccountsJson)
            ? new List<ServiceAccountResponseDto>()
            : ServiceAccountsJson.Deserialize<List<ServiceAccountResponseDto>>()
              ?? new List<ServiceAccountResponseDto>();
    }
}
