using System.Globalization;
using System.Text.Json;

namespace Telnedex.Core.Extensions;

/// <summary>
/// JSON in and out with System.Text.Json's web defaults (camelCase names, case-insensitive reads).
/// Neither direction throws on bad input: Serialize gives an empty string and Deserialize null.
/// </summary>
public static class Jsons
{
    private static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web);

    public static string Serialize<T>(this T value)
    {
        try
        {
            return JsonSerializer.Serialize(value, Options);
        }
        catch (Exception e) when (e is JsonException or NotSupportedException)
        {
            return string.Empty;
        }
    }

    public static T? Deserialize<T>(this string json)
    {
        if (string.IsNullOrEmpty(json))
            return default;
        try
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }
        catch (Exception e) when (e is JsonException or NotSupportedException)
        {
            return default;
        }
    }

    /// <summary>
    /// The name of the value's type, e.g. "String" or "Int32"; a null value throws.
    /// </summary>
    public static string GetValueTypeForJson(this object? value)
    {
        return value!.GetType().Name;
    }

    /// <summary>
    /// Converts the value to the System type that valueType names (e.g. "Int32" turns "42" into 42).
    /// A value or type that is not convertible is returned as it is.
    /// </summary>
    public static object? ReCastByType(this object? value, string? valueType)
    {
        var type = string.IsNullOrEmpty(valueType) ? null : Type.GetType($"System.{valueType}");
        if (value is not IConvertible || type is null || !typeof(IConvertible).IsAssignableFrom(type))
            return value;
        return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
