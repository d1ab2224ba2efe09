/*
 * Validates a Lucene index definition. The name must pass the shared index-name format check, and
 * the field list must exist and be non-empty. Each field is then checked for name format, an
 * allowed field type and a JSON path of the form "$.x". Every problem adds its own failure, so one
 * bad field can report up to three errors.
 */
#region

using Telnedex.Core.Entities.Lucene;
using FluentValidation;

#endregion

namespace Telnedex.Core.Validators;

public class LuceneIndexValidator : AbstractValidator<LuceneIndex>
{
    public LuceneIndexValidator()
    {
        // The name rule has no NotNull step, so a null name reaches the format check as an empty
        // string and gets that check's own error.
        RuleFor(dto => dto.Name)
           .Custom((name, context) =>
                   {
                       if (!TelnedexValidators.LuceneIndexNameIsValidFormat(name ?? String.Empty,
                               out var validationError))
                       {
                           context.AddFailure(validationError);
                       }
                   });

        // Cascade Stop means that a null or empty list fails once and never reaches the loop
        // below, so the loop is not run over a null list.
        RuleFor(dto => dto.Fields)
           .Cascade(CascadeMode.Stop)
           .NotNull()
           .NotEmpty().WithMessage("Lucene index fields collection cannot be empty")
           .Custom((fields, context) =>
                   {
                       // These seven constants are the only accepted field types, and the list is
                       // rebuilt each time validation runs.
                       var validTypes = new[]
                                        {
                                            LuceneIndexFieldTypes.DoubleField, LuceneIndexFieldTypes.Int32Field,
                                            LuceneIndexFieldTypes.Int64Field, LuceneIndexFieldTypes.SingleField,
                                            LuceneIndexFieldTypes.StoredField, LuceneIndexFieldTypes.StringField,
                                            LuceneIndexFieldTypes.TextField
                                        };

                       // The loop checks every field and does not stop at the first failure, so
                       // all errors across all fields are collected.
                       foreach (var field in fields)
                       {
                           if (!TelnedexValidators.LuceneIndexFieldNameIsValidFormat(field.Name, out var validationError))
                           {
                               context.AddFailure(validationError);
                           }

                           // The type comparison ignores case under invariant culture, so a type
                           // spelled in different letter case still matches its constant.
                           if (!validTypes.Contains(field.FieldType, StringComparer.InvariantCultureIgnoreCase))
                           {
                               context.AddFailure($"Invalid Lucene index field type: {field.FieldType}");
                           }

                           // A path must start with "$." and contain at least one more character:
                           // "$." alone, with length 2, fails, while "$.a", with length 3, passes.
                           if (field.JsonPath.Length < 3 || !field.JsonPath.StartsWith("$."))
                           {
                               context.AddFailure($"Invalid Lucene index JSON path: {field.JsonPath}");
                           }
                       }
                   });
    }
}
