namespace Telnedex.Core.Entities.Requests;

/// <summary>
/// Applies the MergePatch to documents matched by NativeQuery.
/// </summary>
public sealed class MergePatchByQueryRequest
{
    public string? NativeQuery { get; set; }
    public object? MergePatch { get; set; }
    public string? ValueType { get; set; }
}
