/*
 * Validates the paging values of a query request with FluentValidation, rejecting a Page or
 * PerPage of zero or below, each with its own message.
 */
using Telnedex.Core.Entities.Requests;
using FluentValidation;

namespace Telnedex.Core.Validators;

public class QueryRequestValidator : AbstractValidator<QueryRequest>
{
    public QueryRequestValidator()
    {
        RuleFor(dto => dto.Page)
            .GreaterThan(0)
            .WithMessage("Page number must be greater than 0");

        RuleFor(dto => dto.PerPage)
            .GreaterThan(0)
            .WithMessage("Per page number must be greater than 0");
    }
}
