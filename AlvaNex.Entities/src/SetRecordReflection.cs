/*
 * Builds the Protobuf file descriptor for SetRecord.proto once, when the class is first used, and
 * exposes it through Descriptor. The static constructor decodes the Base64 text into serialized
 * descriptor bytes. It links them to the Nanopb and Record descriptors they depend on, and binds
 * the SetRecord message type to its parser and its single Records property.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
public static class SetRecordReflection {

	    #region Descriptor
	    /// <summary>File descriptor for SetRecord.proto</summary>
	    public static pbr::FileDescriptor Descriptor {
	      get { return descriptor; }
	    }
	    private static pbr::FileDescriptor descriptor;
	
	    static SetRecordReflection() {
	      byte[] descriptorData = global::System.Convert.FromBase64String(
	          string.Concat(
	            "Cg9TZXRSZWNvcmQucHJvdG8aDG5hbm9wYi5wcm90bxoMUmVjb3JkLnByb3Rv",
	            "IiwSSOIbuBVfN15fCUFlVliyAUPxcbXuFEGdEghKYnboKeWcq3WiYkITUkPP",
	            "CmIGcHJvdG8z"));
	      // Reading the dependency descriptors here runs their static constructors first, so they
	      // are ready before this descriptor links to them.
	      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
	          new pbr::FileDescriptor[] { global::NanopbReflection.Descriptor, global::RecordReflection.Descriptor, },
	          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
	            new pbr::GeneratedClrTypeInfo(typeof(global::SetRecord), global::SetRecord.Parser, new[]{ "Records" }, null, null, null)
	          }));
	    }
	    #endregion
	
	  }

#endregion Designer generated code
