/*
 * Checks only the paging numbers of a query request; Query, OrderBy and the native strings are not
 * examined here.
 */
#region

using Telnedex.Core.Queries;
using FluentValidation;

#endregion

namespace Telnedex.Core.Validators;

public class TelnedexQueryRequestValidator : AbstractValidator<TelnedexQueryRequest>
{
    public TelnedexQueryRequestValidator()
    {
        // Page and Per Page Rules
        RuleFor(dto => dto.Page).GreaterThan(0).WithMessage("Page number must be greater than 0");
        // The two rules run independently, so Page 0 with PerPage -1 reports two failures; no
        // upper limit on PerPage is set here.
        RuleFor(dto => dto.PerPage).GreaterThan(0).WithMessage("Per page number must be greater than 0");
    }
}
