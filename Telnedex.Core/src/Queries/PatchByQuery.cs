/*
 * Holds JSON patch operations and a query, and each starts as an empty instance.
 */
#region

using Telnedex.Core.Entities.Json;

#endregion

namespace Telnedex.Core.Queries;

public class PatchByQuery
{
    public List<JsonPatchOperation> Patch { get; set; } = new();
    public TelnedexQuery             Query { get; set; } = new();
}
