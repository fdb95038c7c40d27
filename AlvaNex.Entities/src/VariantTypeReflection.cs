/*
 * Builds the Protobuf file descriptor for VariantType.proto the first time VariantTypeReflection
 * is touched, and exposes it through Descriptor. The Base64 text is decoded into serialized
 * descriptor bytes, which are combined with the Nanopb descriptor they depend on. The VariantType
 * message is then bound to its parser, thirteen value properties and one oneof named Value.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
public static class VariantTypeReflection {

	    #region Descriptor
	    /// <summary>File descriptor for VariantType.proto</summary>
	    public static pbr::FileDescriptor Descriptor {
	      get { return descriptor; }
	    }
	    /// <summary>
	    /// Assigned only in the static constructor, which the runtime finishes before any read of
	    /// Descriptor, so readers never see it unset.
	    /// </summary>
	    private static pbr::FileDescriptor descriptor;
	
	    static VariantTypeReflection() {
	      byte[] descriptorData = global::System.Convert.FromBase64String(
	          string.Concat(
	            "ChFWYXJpYW50VHlwZS5wcm90bxoMbmFub3BiLnByb3RvIvUBCgtWYXJpYW50",
	            "VHlwZRINCgN1aTgYASABKA1IABIOCgR1aTE2GAIgASgNSAASDgoEdWkzMhgD",
	            "IAEoDUgAEg4KBHVpNjQYBCABKARIABIMCgJpOBgFIAEoBUgAEg0KA2kxNhgG",
	            "IAEoBUgAEg0KA2kzMhgHIAEoBUgAEg0KA2k2NBgIIAEoA0gAEg0KA2YzMhgJ",
	            "IAEoAkgAEg0KA2Y2NBgKIAEoAUgAEhAKBmFzQm9vbBgLIAEoCEgAEhkKCGFz",
	            "U3RyaW5nGAwgASgJQgWSPwIIIEgAEhgKB2FzQnl0ZXMYDSABKAxCBZI/Aggg",
	            "SABCBwoFdmFsdWViBnByb3RvMw=="));
	      // The first name array gives the CLR property for each field in field order, and the
	      // second names the oneof.
	      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
	          new pbr::FileDescriptor[] { global::NanopbReflection.Descriptor, },
	          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
	            new pbr::GeneratedClrTypeInfo(typeof(global::VariantType), global::VariantType.Parser, new[]{ "Ui8", "Ui16", "Ui32", "Ui64", "I8", "I16", "I32", "I64", "F32", "F64", "AsBool", "AsString", "AsBytes" }, new[]{ "Value" }, null, null)
	          }));
	    }
	    #endregion
	  }

#endregion Designer generated code
