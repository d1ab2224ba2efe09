/*
 * Builds the protobuf file descriptor for the initialize messages when the class is first used,
 * and exposes it for reflection. The static constructor decodes an embedded base64 byte array. It
 * then passes the bytes to FileDescriptor.FromGeneratedCode along with CLR type info, which ties
 * each message class and its parser to its property names.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telnedex.Core.Protos {
  public static class InitializeReflection {
    #region Descriptor
    /// <summary>File descriptor for Protos/initialize.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The CLR runs the static constructor before this getter's first access, so the value is
      // never seen unset.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor and never changed afterwards.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    /// <summary>
    /// The CLR runs type initialization once per type, so concurrent first callers share a single
    /// descriptor.
    /// </summary>
    static InitializeReflection() {
      // The chunks are joined into one base64 string. A malformed string would throw during type
      // initialization, and every later use of the type would then fail.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChdQcm90b3MvaW5pdGlhbGl6ZS5wcm90bxIKaW5pdGlhbGl6ZSISChBSZXNl",
            "dEdycGNSZXF1ZXN0IosEChVJbml0aWFsaXplR3JwY1JlcXVlc3QSGQoRZGV2",
            "X2luc3RhbmNlX25hbWUYASABKAkSGwoTZGV2X3JlZ2VuZXJhdGVfa2V5cxgC",
            "IAEoCBIeChZkZXZfb3ZlcndyaXRlX3NldHRpbmdzGAMgASgIEh8KF2Rldl9l",
            "bmFibGVfc3lzdGVtX2NhY2hlGAQgASgIEhgKEHFhX2luc3RhbmNlX25hbWUY",
            "BSABKAkSGgoScWFfcmVnZW5lcmF0ZV9rZXlzGAYgASgIEh0KFXFhX292ZXJ3",
            "cml0ZV9zZXR0aW5ncxgHIAEoCBIeChZxYV9lbmFibGVfc3lzdGVtX2NhY2hl",
            "GAggASgIEh0KFXN0YWdpbmdfaW5zdGFuY2VfbmFtZRgJIAEoCRIfChdzdGFn",
            "aW5nX3JlZ2VuZXJhdGVfa2V5cxgKIAEoCBIiChpzdGFnaW5nX292ZXJ3cml0",
            "ZV9zZXR0aW5ncxgLIAEoCBIjChtzdGFnaW5nX2VuYWJsZV9zeXN0ZW1fY2Fj",
            "aGUYDCABKAgSGgoScHJvZF9pbnN0YW5jZV9uYW1lGA0gASgJEhwKFHByb2Rf",
            "cmVnZW5lcmF0ZV9rZXlzGA4gASgIEh8KF3Byb2Rfb3ZlcndyaXRlX3NldHRp",
            "bmdzGA8gASgIEiAKGHByb2RfZW5hYmxlX3N5c3RlbV9jYWNoZRgQIAEoCCJA",
            "ChhJbml0aWFsaXplQmFzaWNHcnBjUmVwbHkSEwoLc3RhdHVzX2NvZGUYASAB",
            "KAUSDwoHbWVzc2FnZRgCIAEoCSJWChNJbml0aWFsaXplR3JwY1JlcGx5EhMK",
            "C3N0YXR1c19jb2RlGAEgASgFEg8KB21lc3NhZ2UYAiABKAkSGQoRZW52aXJv",
            "bm1lbnRzX2pzb24YAyABKAkytwEKDkdycGNJbml0aWFsaXplElAKCkluaXRp",
            "YWxpemUSIS5pbml0aWFsaXplLkluaXRpYWxpemVHcnBjUmVxdWVzdBofLmlu",
            "aXRpYWxpemUuSW5pdGlhbGl6ZUdycGNSZXBseRJTCg1SZXNldERhdGFiYXNl",
            "EhwuaW5pdGlhbGl6ZS5SZXNldEdycGNSZXF1ZXN0GiQuaW5pdGlhbGl6ZS5J",
            "bml0aWFsaXplQmFzaWNHcnBjUmVwbHlCFqoCE0RhdG9pZHMuQ29yZS5Qcm90",
            "b3NiBnByb3RvMw=="));
      // The empty array means no other proto files are imported. Nested entries must follow the
      // descriptor's message order, and property names map to fields by position:
      // "DevInstanceName" is the first field of InitializeGrpcRequest. ResetGrpcRequest passes
      // null names because it has no fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telnedex.Core.Protos.ResetGrpcRequest), global::Telnedex.Core.Protos.ResetGrpcRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telnedex.Core.Protos.InitializeGrpcRequest), global::Telnedex.Core.Protos.InitializeGrpcRequest.Parser, new[]{ "DevInstanceName", "DevRegenerateKeys", "DevOverwriteSettings", "DevEnableSystemCache", "QaInstanceName", "QaRegenerateKeys", "QaOverwriteSettings", "QaEnableSystemCache", "StagingInstanceName", "StagingRegenerateKeys", "StagingOverwriteSettings", "StagingEnableSystemCache", "ProdInstanceName", "ProdRegenerateKeys", "ProdOverwriteSettings", "ProdEnableSystemCache" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telnedex.Core.Protos.InitializeBasicGrpcReply), global::Telnedex.Core.Protos.InitializeBasicGrpcReply.Parser, new[]{ "StatusCode", "Message" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telnedex.Core.Protos.InitializeGrpcReply), global::Telnedex.Core.Protos.InitializeGrpcReply.Parser, new[]{ "StatusCode", "Message", "EnvironmentsJson" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
