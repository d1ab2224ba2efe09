/*
 * Validates the name in a new-project request: it must be non-null and non-empty, then pass the
 * shared project-name format check, whose error message is reported unchanged.
 */
#region

using Telnedex.Core.Dtos.Requests;
using FluentValidation;

#endregion

namespace Telnedex.Core.Validators;

public class AddProjectDtoValidator : AbstractValidator<AddProjectDto>
{
    public AddProjectDtoValidator()
    {
        RuleFor(dto => dto.Name)
           .NotNull()
           .NotEmpty().WithMessage("Project name cannot be empty")
           .Custom((name, context) =>
                   {
                       // Nothing stops the chain after NotNull fails, so a null name becomes an
                       // empty string before the format check instead of being passed on as null.
                       if (!TelnedexValidators.ProjectNameIsValidFormat(name ?? string.Empty,
                               out var validationError))
                       {
                           context.AddFailure(validationError);
                       }
                   });
    }
}
