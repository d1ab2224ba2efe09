/*
 * Request messages for IGrpcCollectionsService, each naming its target by ProjectName plus
 * CollectionName next to the Token. CollectionCr alone serves the add, delete, delete-indexes and
 * fulltext-rebuild operations, so a member added to it reaches all four. Order values are
 * protobuf-net field numbers and must stay stable.
 */
using System.Runtime.Serialization;

namespace Telnedex.Core.Contracts;

[DataContract]
public class CollectionCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;

    [DataMember(Order = 2)] public string ProjectName { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string CollectionName { get; set; } = string.Empty;
}

[DataContract]
public class RenameCollectionCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;

    [DataMember(Order = 2)] public string ProjectName { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string CollectionName { get; set; } = string.Empty;

    [DataMember(Order = 4)] public string NewCollectionName { get; set; } = string.Empty;
}

[DataContract]
public class UpdateCollectionIndexesCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;

    [DataMember(Order = 2)] public string ProjectName { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string CollectionName { get; set; } = string.Empty;

    /// <summary>
    /// The indexes arrive as one JSON string, not as typed members.
    /// </summary>
    [DataMember(Order = 4)] public string IndexesJson { get; set; } = string.Empty;
}
