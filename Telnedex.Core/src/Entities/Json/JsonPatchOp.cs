/*
 * Exposes the six JSON Patch operation names as the exact lowercase strings that the patch format
 * expects in its op field.
 */
namespace Telnedex.Core.Entities.Json;

public static class JsonPatchOp
{
    public static string Add { get => "add"; }
    public static string Replace { get => "replace"; }
    public static string Remove { get => "remove"; }
    public static string Copy { get => "copy"; }
    public static string Move { get => "move"; }
    public static string Test { get => "test"; }
}
