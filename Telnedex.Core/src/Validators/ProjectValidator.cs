/*
 * Validates a project's name. Any name other than the literal "*", compared ordinally, must pass
 * the shared project-name format check. The "*" name skips that check and gets only the non-null
 * and non-empty rules.
 */
#region

using Telnedex.Core.Entities.Projects;
using Telnedex.Core.Extensions;
using FluentValidation;

#endregion

namespace Telnedex.Core.Validators;

public class ProjectValidator : AbstractValidator<TelnedexProject>
{
    public ProjectValidator()
    {
        // When and Otherwise split on the name, so exactly one of the two rule sets runs for a
        // given project.
        When(dto => dto.Name.NotEquals("*", StringComparison.Ordinal), () =>
        {
            // Name (Project Identifier) Rules
            RuleFor(dto => dto.Name)
               .Custom((name, context) =>
                       {
                           if (!TelnedexValidators.ProjectNameIsValidFormat(name ?? string.Empty,
                                   out var validationError))
                           {
                               context.AddFailure(validationError);
                           }
                       });
        }).Otherwise(() =>
        {
            // Name (Project Identifier) Rules
            RuleFor(dto => dto.Name)
               .NotNull()
               .NotEmpty().WithMessage("Project name cannot be empty");
        });
    }
}
