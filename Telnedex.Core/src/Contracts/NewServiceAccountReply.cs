/*
 * Reply for AddServiceAccountAsync and UpdateServiceAccountSecretAsync, carrying the account as
 * JSON. GetNewServiceAccount returns null when NewServiceAccountJson is null or empty, and
 * otherwise returns whatever the Deserialize extension produces.
 */
using System.Net;
using System.Runtime.Serialization;
using Telnedex.Core.Entities.Authentication;
using Telnedex.Core.Entities.Responses;
using Telnedex.Core.Extensions;

namespace Telnedex.Core.Contracts;

[DataContract]
public class NewServiceAccountReply
{
    [DataMember(Order = 1)] public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.BadRequest;

    [DataMember(Order = 2)] public string Message { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string NewServiceAccountJson { get; set; } = string.Empty;

    public NewServiceAccountResponseDto GetNewServiceAccount()
    {
        return string.IsNullOrEmpty(NewServiceAccountJson)
            ? null
            : NewServiceAccountJson.Deserialize<NewServiceAccountResponseDto>();
    }
}
