/*
 * Returns the negation of string.Equals, so two null strings give false.
 */
namespace Telnedex.Core.Extensions;

public static class StringExtensions
{
    public static bool NotEquals(this string? value, string? other, StringComparison comparisonType)
    {
        return !string.Equals(value, other, comparisonType);
    }
}
