/*
 * Extends TelnedexResult with a list of service accounts that starts empty.
 */
namespace Telnedex.Core.Entities.Responses;

public sealed class TelnedexServiceAccountsResult : TelnedexResult
{
    public List<ServiceAccountResponseDto> ServiceAccounts { get; set; } = [];
}
