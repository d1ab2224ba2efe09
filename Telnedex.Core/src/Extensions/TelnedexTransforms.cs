/*
 * Extension methods that turn JSON text into project, service account and response DTO objects by
 * handing it to a generic Deserialize extension. Methods returning one object give null for null
 * or empty text, while methods returning lists give a new empty list instead, so callers can
 * enumerate the result directly.
 */
using Telnedex.Core.Entities.Authentication;
using Telnedex.Core.Entities.Projects;
using Telnedex.Core.Entities.Responses;

namespace Telnedex.Core.Extensions;

public static class TelnedexTransforms
{
    public static TelnedexProject? GetProjectFromJson(this string json)
    {
        // A null or empty string returns null before Deserialize is called, while whitespace-only
        // text still goes through to Deserialize.
        return !string.IsNullOrEmpty(json) ? json.Deserialize<TelnedexProject>() : null;
    }

    public static List<TelnedexProject> GetProjectsFromJson(this string json)
    {
        // Two guards: empty input skips Deserialize, and the trailing ?? replaces a null
        // deserialization result, so the returned list is never null.
        return (string.IsNullOrEmpty(json) ? new List<TelnedexProject>() : json.Deserialize<List<TelnedexProject>>()) ??
               new List<TelnedexProject>();
    }

    public static TelnedexServiceAccount? GetServiceAccountFromJson(this string json)
    {
        return !string.IsNullOrEmpty(json) ? json.Deserialize<TelnedexServiceAccount>() : null;
    }

    public static ServiceAccountResponseDto? GetServiceAccountDtoFromJson(this string json)
    {
        return !string.IsNullOrEmpty(json) ? json.Deserialize<ServiceAccountResponseDto>() : null;
    }

    public static List<TelnedexServiceAccount> GetServiceAccountsFromJson(this string json)
    {
        return (string.IsNullOrEmpty(json)
                   ? new List<TelnedexServiceAccount>()
                   : json.Deserialize<List<TelnedexServiceAccount>>()) ?? new List<TelnedexServiceAccount>();
    }

    public static NewServiceAccountResponseDto? GetNewServiceAccountFromJson(this string json)
    {
        return !string.IsNullOrEmpty(json) ? json.Deserialize<NewServiceAccountResponseDto>() : null;
    }

    public static List<ServiceAccountResponseDto> GetServiceAccountDtosFromJson(this string json)
    {
        return (string.IsNullOrEmpty(json)
                   ? new List<ServiceAccountResponseDto>()
                   : json.Deserialize<List<ServiceAccountResponseDto>>()) ?? new List<ServiceAccountResponseDto>();
    }
}
