// Stand-in for Microsoft.Win32.Security, the wrapper around the Windows security API (security
// descriptors, DACLs, ACEs, SIDs) that 002_RenteVia's DirectoryPermission calls. Linux has no such
// service: this keeps each path's access entries in memory, so that what is written can be read back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Win32.Security
{
	public enum SECURITY_INFORMATION : uint
	{
		DACL_SECURITY_INFORMATION = 0x4
	}

	[Flags]
	public enum AccessType : uint
	{
		DELETE = 0x00010000,
		GENERIC_ALL = 0x10000000,
		GENERIC_EXECUTE = 0x20000000,
		GENERIC_WRITE = 0x40000000,
		GENERIC_READ = 0x80000000
	}

	[Flags]
	public enum AceFlags : byte
	{
		OBJECT_INHERIT_ACE = 0x1,
		CONTAINER_INHERIT_ACE = 0x2,
		INHERITED_ACE = 0x10
	}

	// Win32Structs.cs uses only the sizes of these: a byte, a byte, a DWORD, a 16-bit word.
	public enum AclRevision : byte { }
	public enum AceType : byte { }
	public enum AccessMask : uint { }
	public enum SecurityDescriptorControlFlags : ushort { }

	/// <summary>An account, by name (names ignore case, as on Windows).</summary>
	public class Sid
	{
		public Sid(string AccountName)
		{
			this.AccountName = AccountName;
		}

		public string AccountName { get; private set; }

		public override bool Equals(object obj)
		{
			Sid other = obj as Sid;
			return other != null && string.Equals(AccountName, other.AccountName, StringComparison.OrdinalIgnoreCase);
		}

		public override int GetHashCode()
		{
			return AccountName.ToLowerInvariant().GetHashCode();
		}
	}

	public abstract class Ace
	{
		protected Ace(Sid Sid, AccessType AccessType, AceFlags Flags)
		{
			this.Sid = Sid;
			this.AccessType = AccessType;
			this.Flags = Flags;
		}

		public Sid Sid { get; private set; }
		public AccessType AccessType { get; private set; }
		public AceFlags Flags { get; private set; }
	}

	public class AceAccessAllowed : Ace
	{
		public AceAccessAllowed(Sid Sid, AccessType AccessType, AceFlags Flags) : base(Sid, AccessType, Flags) { }
	}

	/// <summary>The access entries of one object, in order.</summary>
	public class Dacl : IEnumerable<Ace>
	{
		private readonly List<Ace> m_Aces;

		public Dacl(IEnumerable<Ace> Aces)
		{
			m_Aces = new List<Ace>(Aces);
		}

		public void RemoveAces(Sid Sid)
		{
			m_Aces.RemoveAll(ace => ace.Sid.Equals(Sid));
		}

		public void AddAce(Ace Ace)
		{
			m_Aces.Add(Ace);
		}

		public IEnumerator<Ace> GetEnumerator()
		{
			return m_Aces.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class SecurityDescriptor
	{
		// The entries of each file or folder, by full path.
		private static readonly Dictionary<string, List<Ace>> s_Dacls = new Dictionary<string, List<Ace>>();

		public Dacl Dacl { get; private set; }

		private static string FullPath(string FileName)
		{
			if (!File.Exists(FileName) && !Directory.Exists(FileName))
				throw new FileNotFoundException("The file or folder does not exist.", FileName);
			return Path.GetFullPath(FileName).TrimEnd('/', '\\');
		}

		public static SecurityDescriptor GetFileSecurity(string FileName, SECURITY_INFORMATION SecurityInformation)
		{
			List<Ace> aces;
			lock (s_Dacls)
				s_Dacls.TryGetValue(FullPath(FileName), out aces);
			return new SecurityDescriptor { Dacl = new Dacl(aces ?? new List<Ace>()) };
		}

		public void SetDacl(Dacl Dacl)
		{
			this.Dacl = Dacl;
		}

		public void SetFileSecurity(string FileName, SECURITY_INFORMATION SecurityInformation)
		{
			lock (s_Dacls)
				s_Dacls[FullPath(FileName)] = new List<Ace>(Dacl);
		}
	}
}
