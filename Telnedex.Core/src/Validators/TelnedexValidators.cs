/*
 * Applies one name rule under three labels: each public check returns true with an empty message,
 * or false with a message that starts with its label.
 */
namespace Telnedex.Core.Validators;

/// <summary>
/// Name format rules: a name must not be empty and may hold only letters, digits and '_'.
/// </summary>
public static class TelnedexValidators
{
    public static bool ProjectNameIsValidFormat(string name, out string message)
    {
        return NameIsValidFormat("Project name", name, out message);
    }

    public static bool LuceneIndexNameIsValidFormat(string name, out string message)
    {
        return NameIsValidFormat("Lucene index name", name, out message);
    }

    public static bool LuceneIndexFieldNameIsValidFormat(string name, out string message)
    {
        return NameIsValidFormat("Lucene index field name", name, out message);
    }

    private static bool NameIsValidFormat(string kind, string name, out string message)
    {
        if (string.IsNullOrEmpty(name))
            message = $"{kind} cannot be empty";
        else if (!name.All(c => char.IsLetterOrDigit(c) || c == '_'))
            message = $"{kind} may only hold letters, digits and '_': {name}";
        else
            message = string.Empty;
        // The result is read from the message, so every branch must set one; a null name takes the
        // empty branch.
        return message.Length == 0;
    }
}
