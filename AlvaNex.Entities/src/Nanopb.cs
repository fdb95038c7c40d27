/*
 * Registers protobuf reflection data for nanopb.proto. A static constructor decodes an embedded
 * serialized descriptor, links it to the standard descriptor.proto types, and binds four enums,
 * the NanoPBOptions message and four extensions to it. The extensions attach a NanoPBOptions
 * message to file, message, enum and field options, so code holding those option objects can read
 * nanopb settings from them. All of this is built once, on first use of NanopbReflection. The
 * warnings turned off here cover missing XML docs, obsolete members and CLS-compliance attributes.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
/// <summary>Holder for reflection information generated from nanopb.proto</summary>
public static class NanopbReflection {

  #region Descriptor
  /// <summary>File descriptor for nanopb.proto</summary>
  public static pbr::FileDescriptor Descriptor {
    // The static constructor runs before this getter, so the value is already set. If building it
    // threw, the whole type fails to initialize instead of returning null.
    get { return descriptor; }
  }
  /// <summary>
  /// Assigned exactly once, in the static constructor below.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  static NanopbReflection() {
    // The base64 text, split into concatenated chunks, decodes to the serialized descriptor bytes
    // of nanopb.proto.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "CgxuYW5vcGIucHJvdG8aIGdvb2dsZS9wcm90b2J1Zi9kZXNjcmlwdG9yLnBy",
          "b3RvIqQHCg1OYW5vUEJPcHRpb25zEhAKCG1heF9zaXplGAEgASgFEhIKCm1h",
          "eF9sZW5ndGgYDiABKAUSEQoJbWF4X2NvdW50GAIgASgFEiYKCGludF9zaXpl",
          "GAcgASgOMgguSW50U2l6ZToKSVNfREVGQVVMVBIkCgR0eXBlGAMgASgOMgou",
          "RmllbGRUeXBlOgpGVF9ERUZBVUxUEhgKCmxvbmdfbmFtZXMYBCABKAg6BHRy",
          "dWUSHAoNcGFja2VkX3N0cnVjdBgFIAEoCDoFZmFsc2USGgoLcGFja2VkX2Vu",
          "dW0YCiABKAg6BWZhbHNlEhsKDHNraXBfbWVzc2FnZRgGIAEoCDoFZmFsc2US",
          "GAoJbm9fdW5pb25zGAggASgIOgVmYWxzZRINCgVtc2dpZBgJIAEoDRIeCg9h",
          "bm9ueW1vdXNfb25lb2YYCyABKAg6BWZhbHNlEhUKBnByb3RvMxgMIAEoCDoF",
          "ZmFsc2USIwoUcHJvdG8zX3Npbmd1bGFyX21zZ3MYFSABKAg6BWZhbHNlEh0K",
          "DmVudW1fdG9fc3RyaW5nGA0gASgIOgVmYWxzZRIbCgxmaXhlZF9sZW5ndGgY",
          "DyABKAg6BWZhbHNlEhoKC2ZpeGVkX2NvdW50GBAgASgIOgVmYWxzZRIeCg9z",
          "dWJtc2dfY2FsbGJhY2sYFiABKAg6BWZhbHNlEi8KDG1hbmdsZV9uYW1lcxgR",
          "IAEoDjIRLlR5cGVuYW1lTWFuZ2xpbmc6Bk1fTk9ORRIoChFjYWxsYmFja19k",
          "YXRhdHlwZRgSIAEoCToNcGJfY2FsbGJhY2tfdBI0ChFjYWxsYmFja19mdW5j",
          "dGlvbhgTIAEoCToZcGJfZGVmYXVsdF9maWVsZF9jYWxsYmFjaxIwCg5kZXNj",
          "cmlwdG9yc2l6ZRgUIAEoDjIPLkRlc2NyaXB0b3JTaXplOgdEU19BVVRPEhoK",
          "C2RlZmF1bHRfaGFzGBcgASgIOgVmYWxzZRIPCgdpbmNsdWRlGBggAygJEg8K",
          "B2V4Y2x1ZGUYGiADKAkSDwoHcGFja2FnZRgZIAEoCRJBCg10eXBlX292ZXJy",
          "aWRlGBsgASgOMiouZ29vZ2xlLnByb3RvYnVmLkZpZWxkRGVzY3JpcHRvclBy",
          "b3RvLlR5cGUSGQoLc29ydF9ieV90YWcYHCABKAg6BHRydWUSLgoNZmFsbGJh",
          "Y2tfdHlwZRgdIAEoDjIKLkZpZWxkVHlwZToLRlRfQ0FMTEJBQ0sqaQoJRmll",
          "bGRUeXBlEg4KCkZUX0RFRkFVTFQQABIPCgtGVF9DQUxMQkFDSxABEg4KCkZU",
          "X1BPSU5URVIQBBINCglGVF9TVEFUSUMQAhINCglGVF9JR05PUkUQAxINCglG",
          "VF9JTkxJTkUQBSpECgdJbnRTaXplEg4KCklTX0RFRkFVTFQQABIICgRJU184",
          "EAgSCQoFSVNfMTYQEBIJCgVJU18zMhAgEgkKBUlTXzY0EEAqWgoQVHlwZW5h",
          "bWVNYW5nbGluZxIKCgZNX05PTkUQABITCg9NX1NUUklQX1BBQ0tBR0UQARIN",
          "CglNX0ZMQVRURU4QAhIWChJNX1BBQ0tBR0VfSU5JVElBTFMQAypFCg5EZXNj",
          "cmlwdG9yU2l6ZRILCgdEU19BVVRPEAASCAoERFNfMRABEggKBERTXzIQAhII",
          "CgREU180EAQSCAoERFNfOBAIOkUKDm5hbm9wYl9maWxlb3B0EhwuZ29vZ2xl",
          "LnByb3RvYnVmLkZpbGVPcHRpb25zGPIHIAEoCzIOLk5hbm9QQk9wdGlvbnM6",
          "RwoNbmFub3BiX21zZ29wdBIfLmdvb2dsZS5wcm90b2J1Zi5NZXNzYWdlT3B0",
          "aW9ucxjyByABKAsyDi5OYW5vUEJPcHRpb25zOkUKDm5hbm9wYl9lbnVtb3B0",
          "EhwuZ29vZ2xlLnByb3RvYnVmLkVudW1PcHRpb25zGPIHIAEoCzIOLk5hbm9Q",
          "Qk9wdGlvbnM6PgoGbmFub3BiEh0uZ29vZ2xlLnByb3RvYnVmLkZpZWxkT3B0",
          "aW9ucxjyByABKAsyDi5OYW5vUEJPcHRpb25zQhoKGGZpLmthcHNpLmtvdGku",
          "anBhLm5hbm9wYg=="));
    // FromGeneratedCode parses those bytes and resolves imports against the dependency array,
    // which is why DescriptorReflection.Descriptor must be listed. The CLR types, extensions and
    // property names must appear in the same order as their declarations in the descriptor, or
    // reflection pairs them wrongly. The four nulls state that NanoPBOptions has no oneofs, nested
    // enums, nested extensions or nested messages.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::Google.Protobuf.Reflection.DescriptorReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(new[] {typeof(global::FieldType), typeof(global::IntSize), typeof(global::TypenameMangling), typeof(global::DescriptorSize), },
            new pb::Extension[] { global::NanopbExtensions.NanopbFileopt, global::NanopbExtensions.NanopbMsgopt, global::NanopbExtensions.NanopbEnumopt, global::NanopbExtensions.Nanopb }, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::NanoPBOptions), global::NanoPBOptions.Parser, new[]{ "MaxSize", "MaxLength", "MaxCount", "IntSize", "Type", "LongNames", "PackedStruct", "PackedEnum", "SkipMessage", "NoUnions", "Msgid", "AnonymousOneof", "Proto3", "Proto3SingularMsgs", "EnumToString", "FixedLength", "FixedCount", "SubmsgCallback", "MangleNames", "CallbackDatatype", "CallbackFunction", "Descriptorsize", "DefaultHas", "Include", "Exclude", "Package", "TypeOverride", "SortByTag", "FallbackType" }, null, null, null, null)
          }));
  }
  #endregion

}

#region Extensions
/// <summary>
/// Extension definitions that let generated option messages carry a NanoPBOptions payload. They are
/// also passed into the reflection setup above.
/// </summary>
public static class NanopbExtensions {
  /// <summary>
  /// Field number 1010 with wire tag 8082, since the tag is 1010 × 8 + 2, where 2 is the
  /// length-delimited wire type used for embedded messages.
  /// </summary>
  public static readonly pb::Extension<global::Google.Protobuf.Reflection.FileOptions, global::NanoPBOptions> NanopbFileopt =
    new pb::Extension<global::Google.Protobuf.Reflection.FileOptions, global::NanoPBOptions>(1010, pb::FieldCodec.ForMessage(8082, global::NanoPBOptions.Parser));
  /// <summary>
  /// This reuses number 1010 without a clash because the extension is declared on MessageOptions,
  /// not FileOptions.
  /// </summary>
  public static readonly pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, global::NanoPBOptions> NanopbMsgopt =
    new pb::Extension<global::Google.Protobuf.Reflection.MessageOptions, global::NanoPBOptions>(1010, pb::FieldCodec.ForMessage(8082, global::NanoPBOptions.Parser));
  /// <summary>
  /// The same number and codec again, this time scoped to EnumOptions.
  /// </summary>
  public static readonly pb::Extension<global::Google.Protobuf.Reflection.EnumOptions, global::NanoPBOptions> NanopbEnumopt =
    new pb::Extension<global::Google.Protobuf.Reflection.EnumOptions, global::NanoPBOptions>(1010, pb::FieldCodec.ForMessage(8082, global::NanoPBOptions.Parser));
  /// <summary>
  /// This field-level variant is named without a suffix but is otherwise built like the other three
  /// extensions.
  /// </summary>
  public static readonly pb::Extension<global::Google.Protobuf.Reflection.FieldOptions, global::NanoPBOptions> Nanopb =
    new pb::Extension<global::Google.Protobuf.Reflection.FieldOptions, global::NanoPBOptions>(1010, pb::FieldCodec.ForMessage(8082, global::NanoPBOptions.Parser));
}

#endregion

#endregion Designer generated code
