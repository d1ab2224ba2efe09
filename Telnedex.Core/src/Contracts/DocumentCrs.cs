/*
 * Request messages for IGrpcDocumentService. Each carries Token, ProjectName and CollectionName as
 * Orders 1 to 3, then members for its operation. Document bodies, queries, patches and path lists
 * travel as JSON strings that these classes never parse. Order values are protobuf-net field
 * numbers, so renumbering them breaks peers built against the current numbers.
 */
using System.Runtime.Serialization;

namespace Telnedex.Core.Contracts;

/// <summary>
/// Targets one document by Id. Both GetDocumentAsync and DeleteDocumentAsync accept this shape, so
/// a change here affects both.
/// </summary>
[DataContract]
public class GetDocumentCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;

    [DataMember(Order = 2)] public string ProjectName { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string CollectionName { get; set; } = string.Empty;

    [DataMember(Order = 4)] public string Id { get; set; } = string.Empty;

    [DataMember(Order = 5)] public string Path { get; set; } = string.Empty;
}

/// <summary>
/// Selects documents by a JSON query. GetDocumentsByQueryAsync, DeleteDocumentsByQueryAsync and
/// GetDocumentCountAsync all take this message, including its Path member.
/// </summary>
[DataContract]
public class DocumentsByQueryCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;

    [DataMember(Order = 2)] public string ProjectName { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string CollectionName { get; set; } = string.Empty;

    [DataMember(Order = 4)] public string QueryJson { get; set; } = string.Empty;

    [DataMember(Order = 5)] public string Path { get; set; } = string.Empty;
}

/// <summary>
/// MergePatchDocumentAsync and PatchDocumentAsync both use this one message. Which kind of patch
/// PatchJson holds is decided by the operation called, not by any field here.
/// </summary>
[DataContract]
public class DocumentPatchCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;

    [DataMember(Order = 2)] public string ProjectName { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string CollectionName { get; set; } = string.Empty;

    [DataMember(Order = 4)] public string Id { get; set; } = string.Empty;

    [DataMember(Order = 5)] public string PatchJson { get; set; } = string.Empty;
}

/// <summary>
/// Has no Id member. Both by-query patch operations receive everything beyond the target collection
/// in the single PatchQueryJson string.
/// </summary>
[DataContract]
public class DocumentPatchByQueryCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;

    [DataMember(Order = 2)] public string ProjectName { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string CollectionName { get; set; } = string.Empty;

    [DataMember(Order = 4)] public string PatchQueryJson { get; set; } = string.Empty;
}

/// <summary>
/// AddDocumentAsync and ReplaceDocumentAsync both take this shape.
/// </summary>
[DataContract]
public class AddDocumentCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;

    [DataMember(Order = 2)] public string ProjectName { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string CollectionName { get; set; } = string.Empty;

    [DataMember(Order = 4)] public string DocumentJson { get; set; } = string.Empty;
}

/// <summary>
/// Several documents arrive in one DocumentsJson string for BulkAddDocumentsAsync, whose reply is a
/// count rather than the documents.
/// </summary>
[DataContract]
public class AddDocumentsCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;

    [DataMember(Order = 2)] public string ProjectName { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string CollectionName { get; set; } = string.Empty;

    [DataMember(Order = 4)] public string DocumentsJson { get; set; } = string.Empty;
}

[DataContract]
public class SearchFulltextCr
{
    [DataMember(Order = 1)] public string Token { get; set; } = string.Empty;

    [DataMember(Order = 2)] public string ProjectName { get; set; } = string.Empty;

    [DataMember(Order = 3)] public string CollectionName { get; set; } = string.Empty;

    [DataMember(Order = 4)] public string SearchPhrase { get; set; } = string.Empty;

    [DataMember(Order = 5)] public string PathsJson { get; set; } = string.Empty;

    /// <summary>
    /// A caller that never sets MaxCount sends 50.
    /// </summary>
    [DataMember(Order = 6)] public int MaxCount { get; set; } = 50;
}
