/*
 * Pairs an optional native query with a list of JSON Patch operations, which starts empty.
 */
using Telnedex.Core.Entities.Json;

namespace Telnedex.Core.Entities.Requests;

public class PatchByQueryRequest
{
    public string? NativeQuery { get; set; }
    public List<JsonPatchOperation> Patch { get; set; } = [];
}
