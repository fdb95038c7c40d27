/*
 * Protobuf-style enums, where OriginalName ties each member to its proto name, for example Is8 to
 * IS_8.
 */
using Google.Protobuf.Reflection;

public enum IntSize
{
	[OriginalName("IS_DEFAULT")]
	IsDefault = 0,
	[OriginalName("IS_8")]
	Is8 = 8,
	[OriginalName("IS_16")]
	Is16 = 16,
	[OriginalName("IS_32")]
	Is32 = 32,
	[OriginalName("IS_64")]
	Is64 = 64,
}

public enum TypenameMangling
{
	[OriginalName("M_NONE")]
	MNone = 0,
	[OriginalName("M_STRIP_PACKAGE")]
	MStripPackage = 1,
	[OriginalName("M_FLATTEN")]
	MFlatten = 2,
	[OriginalName("M_PACKAGE_INITIALS")]
	MPackageInitials = 3,
}
