/*
 * Defines two protobuf messages that carry a token, a project name, a collection name and one JSON
 * string, and that differ only in the fourth field's name and in their descriptor index. Each
 * class keeps its four fields as strings that are never null, with a default of "".
 * InternalWriteTo and CalculateSize must agree, since size is computed before bytes are written.
 * InternalMergeFrom reads tags until the input ends and routes each one to a field or to the
 * unknown-field set. Unknown fields are kept across parse, clone, merge and write, so a peer with
 * a newer schema does not lose data passing through.
 */
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Telnedex.Core.Protos;

#region Messages

[DebuggerDisplay("{ToString(),nq}")]
public sealed class AddDocumentGrpcRequest : IMessage<AddDocumentGrpcRequest>, IBufferMessage
{
    /// <summary>
    /// The factory builds a fresh empty instance for each parse, so parsed messages never share
    /// state.
    /// </summary>
    private static readonly MessageParser<AddDocumentGrpcRequest> _parser = new(() => new AddDocumentGrpcRequest());

    /// <summary>
    /// Each field number combines with wire type 2 (length-delimited) into the tags used below:
    /// (number &lt;&lt; 3) | 2 gives 10, 18, 26 and 34 for fields 1 to 4.
    /// </summary>
    public const int TokenFieldNumber = 1;
    public const int ProjectNameFieldNumber = 2;
    public const int CollectionNameFieldNumber = 3;
    public const int DocumentJsonFieldNumber = 4;

    /// <summary>
    /// Stays null until a field with an unrecognised tag is parsed or merged in; every use below
    /// checks for null or goes through UnknownFieldSet helpers.
    /// </summary>
    private UnknownFieldSet _unknownFields;
    /// <summary>
    /// Empty string is the proto3 default, so an empty field and an absent field cannot be told
    /// apart, and empty fields are never written.
    /// </summary>
    private string token_ = "";
    private string projectName_ = "";
    private string collectionName_ = "";
    private string documentJson_ = "";

    public static MessageParser<AddDocumentGrpcRequest> Parser => _parser;

    /// <summary>
    /// Index 4 into the message types listed by DocumentsReflection.Descriptor;
    /// AddDocumentsGrpcRequest uses index 5.
    /// </summary>
    public static MessageDescriptor Descriptor => DocumentsReflection.Descriptor.MessageTypes[4];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public AddDocumentGrpcRequest()
    {
    }

    /// <summary>
    /// Strings are immutable, so copying references is enough, while the unknown-field set is
    /// cloned so changes to the copy do not reach the source.
    /// </summary>
    public AddDocumentGrpcRequest(AddDocumentGrpcRequest other) : this()
    {
        token_ = other.token_;
        projectName_ = other.projectName_;
        collectionName_ = other.collectionName_;
        documentJson_ = other.documentJson_;
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public AddDocumentGrpcRequest Clone() => new AddDocumentGrpcRequest(this);

    public string Token
    {
        get => token_;
        // Null is rejected with an exception, which keeps the non-null rule that the Length checks
        // elsewhere rely on.
        set => token_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string ProjectName
    {
        get => projectName_;
        set => projectName_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string CollectionName
    {
        get => collectionName_;
        set => collectionName_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string DocumentJson
    {
        get => documentJson_;
        set => documentJson_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public override bool Equals(object other) => Equals(other as AddDocumentGrpcRequest);

    /// <summary>
    /// Compares field by field with ordinal string equality; the final static Equals treats two
    /// null unknown-field sets as equal.
    /// </summary>
    public bool Equals(AddDocumentGrpcRequest other)
    {
        if (other is null) return false;
        if (ReferenceEquals(other, this)) return true;
        if (Token != other.Token) return false;
        if (ProjectName != other.ProjectName) return false;
        if (CollectionName != other.CollectionName) return false;
        if (DocumentJson != other.DocumentJson) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in only non-empty fields, so a message with all fields empty hashes to
    /// 1. Because XOR does not depend on order, the same strings in different fields give the same
    /// hash, which is allowed for hashing.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 1;
        if (Token.Length != 0) hash ^= Token.GetHashCode();
        if (ProjectName.Length != 0) hash ^= ProjectName.GetHashCode();
        if (CollectionName.Length != 0) hash ^= CollectionName.GetHashCode();
        if (DocumentJson.Length != 0) hash ^= DocumentJson.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    /// <summary>
    /// Writes fields in number order, each as a one-byte tag followed by a length-prefixed UTF-8
    /// string, then appends any preserved unknown fields unchanged.
    /// </summary>
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (Token.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(Token);
        }
        if (ProjectName.Length != 0)
        {
            output.WriteRawTag(18);
            output.WriteString(ProjectName);
        }
        if (CollectionName.Length != 0)
        {
            output.WriteRawTag(26);
            output.WriteString(CollectionName);
        }
        if (DocumentJson.Length != 0)
        {
            output.WriteRawTag(34);
            output.WriteString(DocumentJson);
        }
        _unknownFields?.WriteTo(ref output);
    }

    /// <summary>
    /// Each non-empty field costs one tag byte plus ComputeStringSize, which covers the varint
    /// length and the UTF-8 bytes. For example, Token "abc" adds 1 + 1 + 3 = 5.
    /// </summary>
    public int CalculateSize()
    {
        int size = 0;
        if (Token.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Token);
        if (ProjectName.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(ProjectName);
        if (CollectionName.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(CollectionName);
        if (DocumentJson.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(DocumentJson);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// Only non-empty values overwrite, so merging cannot clear a field. Merging { Token = "" ,
    /// ProjectName = "p" } into { Token = "t" } gives Token "t", ProjectName "p".
    /// </summary>
    public void MergeFrom(AddDocumentGrpcRequest other)
    {
        if (other is null) return;
        if (other.Token.Length != 0) Token = other.Token;
        if (other.ProjectName.Length != 0) ProjectName = other.ProjectName;
        if (other.CollectionName.Length != 0) CollectionName = other.CollectionName;
        if (other.DocumentJson.Length != 0) DocumentJson = other.DocumentJson;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        uint tag;
        // ReadTag returns 0 at the end of the input, which ends the loop. A repeated tag simply
        // overwrites the earlier value, so the last occurrence wins.
        while ((tag = input.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 10:
                    Token = input.ReadString();
                    break;
                case 18:
                    ProjectName = input.ReadString();
                    break;
                case 26:
                    CollectionName = input.ReadString();
                    break;
                case 34:
                    DocumentJson = input.ReadString();
                    break;
                // Any other tag, including a known field number sent with a different wire type,
                // is stored with its value rather than dropped, and InternalWriteTo writes it back
                // out.
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

/// <summary>
/// Same layout and behaviour as AddDocumentGrpcRequest, with DocumentsJson as field 4.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class AddDocumentsGrpcRequest : IMessage<AddDocumentsGrpcRequest>, IBufferMessage
{
    private static readonly MessageParser<AddDocumentsGrpcRequest> _parser = new(() => new AddDocumentsGrpcRequest());

    public const int TokenFieldNumber = 1;
    public const int ProjectNameFieldNumber = 2;
    public const int CollectionNameFieldNumber = 3;
    public const int DocumentsJsonFieldNumber = 4;

    private UnknownFieldSet _unknownFields;
    private string token_ = "";
    private string projectName_ = "";
    private string collectionName_ = "";
    private string documentsJson_ = "";

    public static MessageParser<AddDocumentsGrpcRequest> Parser => _parser;

    public static MessageDescriptor Descriptor => DocumentsReflection.Descriptor.MessageTypes[5];

    MessageDescriptor IMessage.Descriptor => Descriptor;

    public AddDocumentsGrpcRequest()
    {
    }

    public AddDocumentsGrpcRequest(AddDocumentsGrpcRequest other) : this()
    {
        token_ = other.token_;
        projectName_ = other.projectName_;
        collectionName_ = other.collectionName_;
        documentsJson_ = other.documentsJson_;
        // As above, the clone of the unknown fields keeps the copy's unknown data separate from
        // the source.
        _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
    }

    public AddDocumentsGrpcRequest Clone() => new AddDocumentsGrpcRequest(this);

    public string Token
    {
        get => token_;
        set => token_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string ProjectName
    {
        get => projectName_;
        set => projectName_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string CollectionName
    {
        get => collectionName_;
        set => collectionName_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public string DocumentsJson
    {
        get => documentsJson_;
        set => documentsJson_ = ProtoPreconditions.CheckNotNull(value, "value");
    }

    public override bool Equals(object other) => Equals(other as AddDocumentsGrpcRequest);

    public bool Equals(AddDocumentsGrpcRequest other)
    {
        if (other is null) return false;
        if (ReferenceEquals(other, this)) return true;
        if (Token != other.Token) return false;
        if (ProjectName != other.ProjectName) return false;
        if (CollectionName != other.CollectionName) return false;
        if (DocumentsJson != other.DocumentsJson) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode()
    {
        int hash = 1;
        // Same XOR scheme as the single-document request; an instance with only empty fields and
        // no unknown fields hashes to 1.
        if (Token.Length != 0) hash ^= Token.GetHashCode();
        if (ProjectName.Length != 0) hash ^= ProjectName.GetHashCode();
        if (CollectionName.Length != 0) hash ^= CollectionName.GetHashCode();
        if (DocumentsJson.Length != 0) hash ^= DocumentsJson.GetHashCode();
        if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
        return hash;
    }

    public override string ToString() => JsonFormatter.ToDiagnosticString(this);

    public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

    /// <summary>
    /// The write order and tags must match the cases in InternalMergeFrom below, or a round trip
    /// would put values into unknown fields.
    /// </summary>
    void IBufferMessage.InternalWriteTo(ref WriteContext output)
    {
        if (Token.Length != 0)
        {
            output.WriteRawTag(10);
            output.WriteString(Token);
        }
        if (ProjectName.Length != 0)
        {
            output.WriteRawTag(18);
            output.WriteString(ProjectName);
        }
        if (CollectionName.Length != 0)
        {
            output.WriteRawTag(26);
            output.WriteString(CollectionName);
        }
        if (DocumentsJson.Length != 0)
        {
            output.WriteRawTag(34);
            output.WriteString(DocumentsJson);
        }
        _unknownFields?.WriteTo(ref output);
    }

    public int CalculateSize()
    {
        int size = 0;
        if (Token.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Token);
        if (ProjectName.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(ProjectName);
        if (CollectionName.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(CollectionName);
        // A DocumentsJson of 200 ASCII characters needs a two-byte varint length, so it adds 1 + 2
        // + 200 = 203 bytes.
        if (DocumentsJson.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(DocumentsJson);
        if (_unknownFields != null) size += _unknownFields.CalculateSize();
        return size;
    }

    /// <summary>
    /// Same rule as the single-document merge: an empty DocumentsJson in other leaves the current
    /// value in place.
    /// </summary>
    public void MergeFrom(AddDocumentsGrpcRequest other)
    {
        if (other is null) return;
        if (other.Token.Length != 0) Token = other.Token;
        if (other.ProjectName.Length != 0) ProjectName = other.ProjectName;
        if (other.CollectionName.Length != 0) CollectionName = other.CollectionName;
        if (other.DocumentsJson.Length != 0) DocumentsJson = other.DocumentsJson;
        _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

    void IBufferMessage.InternalMergeFrom(ref ParseContext input)
    {
        // A tag of 0 is never a valid field tag in protobuf, so using it as the end signal cannot
        // hide a real field.
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
            switch (tag)
            {
                case 10:
                    Token = input.ReadString();
                    break;
                case 18:
                    ProjectName = input.ReadString();
                    break;
                case 26:
                    CollectionName = input.ReadString();
                    break;
                case 34:
                    DocumentsJson = input.ReadString();
                    break;
                // Preserved unknown fields are merged into any set already held, so parsing into
                // an existing instance adds to rather than replaces them.
                default:
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
            }
        }
    }
}

#endregion
