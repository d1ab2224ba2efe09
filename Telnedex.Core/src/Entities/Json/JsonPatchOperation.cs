namespace Telnedex.Core.Entities.Json;

using Telnedex.Core.Extensions;

/// <summary>
/// One JSON Patch operation; Op is one of JsonPatchOp. A serialized list of them is a JSON Patch.
/// </summary>
public sealed class JsonPatchOperation
{
    private object? _value;

    public string Op { get; set; } = JsonPatchOp.Add;
    public string Path { get; set; } = string.Empty;
    public string? From { get; set; }
    public string ValueType { get; set; } = "String";
    public object? Value
    {
        get => _value;
        set
        {
            _value = value;
            // As in JsonModifyRequest, setting Value resets ValueType from it; a null Value, as a
            // remove operation has, leaves ValueType as it is.
            if (_value is not null)
                ValueType = _value.GetValueTypeForJson();
        }
    }
}
