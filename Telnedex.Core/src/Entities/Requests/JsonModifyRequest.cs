/*
 * Describes one JSON value change at Path; assigning Value recomputes ValueType, so ValueType
 * reads "String" only until Value is first set.
 */
namespace Telnedex.Core.Entities.Requests;

using Telnedex.Core.Extensions;

public sealed class JsonModifyRequest
{
    private object _value;

    public string Path { get; set; } = string.Empty;
    public string ValueType { get; set; } = "String";
    public object Value
    {
        get => _value;
        set
        {
            _value = value;
            ValueType = _value.GetValueTypeForJson();
        }
    }
}
