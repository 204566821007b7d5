using System;
using System.Runtime.InteropServices;

namespace Microsoft.Win32.Security.Win32Structs
{
	#region ACL
	/// <summary>
	/// Field order and widths follow the native ACL header, and SizeOf below depends on them. The
	/// ACEs are stored after this header, and AclSize covers header plus ACEs.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	public struct ACL
	{
		//Indicates the ACL revision.
		public AclRevision AclRevision;
		//Unused, must be set to zero
		public byte Sbz1;
		//Specifies the size of the ACL, in bytes.
		public ushort AclSize;
		//Specifies the number of ACEs stored in the ACL.
		public ushort AceCount;
		//Must be set to zero.
		public ushort Sbz2;


		public static readonly int SizeOf = Marshal.SizeOf(typeof(ACL));
	}
	#endregion

	#region ACE_HEADER
	[StructLayout(LayoutKind.Sequential)]
	public struct ACE_HEADER
	{
		//Specifies the ACE type.
		public AceType AceType;
		//Specifies the ACE flags.
		public  AceFlags AceFlags;
		//Specifies the ACE size, in bytes.
		public ushort AceSize;


		/// <summary>
		/// AceSize counts the whole ACE, header and SID included, so an ACL is walked by stepping
		/// AceSize bytes each time.
		/// </summary>
		public static readonly int SizeOf = Marshal.SizeOf(typeof(ACE_HEADER));
	}
	#endregion

	#region ACCESS_ALLOWED_ACE
	[ StructLayout(LayoutKind.Sequential)]
	public struct ACCESS_ALLOWED_ACE
	{
		//Header.AceType == AceType.ACCESS_ALLOWED
		public ACE_HEADER Header;
		//Specifies an ACCESS_MASK that contains the access mask associated with the ACE.
		public AccessMask Mask;
		//Specifies the first DWORD of the SID stored in the ACE.
		public UInt32 SidStart;
		//Doesn't include SidStart.
		public static readonly int SizeOf = Marshal.SizeOf(typeof(ACCESS_ALLOWED_ACE));
		/// <summary>
		/// Byte offset where the variable-length SID begins. SidStart holds only its first DWORD,
		/// so a full ACE is SidOffset plus the SID length.
		/// </summary>
		public static readonly int SidOffset = Marshal.OffsetOf(typeof(ACCESS_ALLOWED_ACE),
																  "SidStart").ToInt32();
	}
	#endregion

	#region ACCESS_DENIED_ACE
	[StructLayout(LayoutKind.Sequential)]
	public struct ACCESS_DENIED_ACE
	{
		public ACE_HEADER Header;
		public AccessMask Mask;
		//Specifies the first DWORD of the SID stored in the ACE.
		public UInt32 SidStart;
		//Doesn't include SidStart.
		public static readonly int SizeOf = Marshal.SizeOf(typeof(ACCESS_DENIED_ACE));
		/// <summary>
		/// Same layout as ACCESS_ALLOWED_ACE, so the SID sits at the same offset.
		/// </summary>
		public static readonly int SidOffset = Marshal.OffsetOf(typeof(ACCESS_DENIED_ACE),
																   "SidStart").ToInt32();
	}
	#endregion

	#region SECURITY_DESCRIPTOR
	/// <summary>
	/// Absolute layout with pointer members. Its size changes with process bitness because of the
	/// four IntPtr fields. The fields are private, so only SizeOf is usable from outside.
	/// </summary>
	[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]
	public struct SECURITY_DESCRIPTOR
	{
		//Revision level of the SECURITY_DESCRIPTOR structure.
		private byte Revision;
		//Unused.
		private byte Sbz1;
		//Defines control characteristics of the SECURITY_DESCRIPTOR structure. At least SE_SELF_RELATIVE must be used
		private SecurityDescriptorControlFlags Control;
		//Pointer to a SID structure for the owner.
		private IntPtr Owner;
		//Pointer to a SID structure for the primary group. If the descriptor does not include group information, this parameter is NULL.
		private IntPtr Group;
		//Pointer to an ACL structure that specifies the SACL for the object. If the SE_SACL_PRESENT control flag is not set, this parameter is NULL.
		private IntPtr Sacl;
		//Pointer to an ACL structure that specifies the DACL for the object. If the SE_DACL_PRESENT control flag is not set, this parameter is NULL.
		private IntPtr Dacl;

		public static readonly int SizeOf = Marshal.SizeOf(typeof(SECURITY_DESCRIPTOR));
	}
	#endregion

	#region SECURITY_ATTRIBUTES
	[StructLayout(LayoutKind.Sequential)]
	public struct SECURITY_ATTRIBUTES
	{
		//Size, in bytes, of the SECURITY_ATTRIBUTES structure. You must set this member to sizeof(SECURITY_ATTRIBUTES). This is required for Microsoft Windows NT version 3.51 to enable compatibility with future versions.
		public uint nLength;
		/// <summary>
		/// Points to a SECURITY_DESCRIPTOR. Zero means the object gets default security.
		/// </summary>
		public IntPtr lpSecurityDescriptor;
		/// <summary>
		/// Win32 BOOL. Nonzero lets child processes inherit the handle.
		/// </summary>
		public int bInheritHandle;

		public static readonly int SizeOf = Marshal.SizeOf(typeof(SECURITY_ATTRIBUTES));
	}
	#endregion

	#region PROFILEINFO
	[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]
	public struct PROFILEINFO 
	{
		//Specifies the size of this structure. This member must be set before calling functions that take this structure as a parameter.
		public uint dwSize; 
		//Specifies flags that control how the profile is loaded.
		public uint dwFlags;
		//Pointer to the name of the user. This member must be set before calling functions that take this structure as a parameter.
		[MarshalAs(UnmanagedType.LPTStr)]
			public string lpUserName;
		//Receives the path name of the loaded profile.
		[MarshalAs(UnmanagedType.LPTStr)]
			public string lpProfilePath; 
		//Optional. Pointer to the default profile path. If the user does not have a user profile, the system uses the default profile. If this member is NULL, then there is no default profile path.
		[MarshalAs(UnmanagedType.LPTStr)]
			public string lpDefaultPath; 
		//Optional. Pointer to the name of the server that validates user-specified credentials.
		[MarshalAs(UnmanagedType.LPTStr)]
			public string lpServerName; 
		//Optional. Pointer to the path of the mandatory user profile.
		[MarshalAs(UnmanagedType.LPTStr)]
			public string lpPolicyPath; 
		//Receives a handle to the Windows NT registry key for the user.
		public IntPtr hProfile; 

		/// <summary>
		/// Includes pointer-sized string fields, so the value set in dwSize differs between 32-bit
		/// and 64-bit processes.
		/// </summary>
		public static readonly int SizeOf = Marshal.SizeOf(typeof(PROFILEINFO));
	}
	#endregion
}
