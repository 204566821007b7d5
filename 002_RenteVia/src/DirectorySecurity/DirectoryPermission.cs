/*
 * Grants or strips one user's access on a file or directory tree by rewriting each item's DACL
 * through the Microsoft.Win32.Security wrapper. SetPermission is the public entry point. It hands
 * every file and subdirectory to SetPermissionOnChild, which recurses depth-first, and then
 * rewrites the root itself, so children are updated before their parent. Each item goes through
 * the same read-modify-write: fetch only the DACL, remove the ACEs for the user's Sid, add one
 * allow ACE chosen by Permission, and write the DACL back. RemovePermission walks the tree the
 * same way but only removes entries.
 */
using System.IO;
using Microsoft.Win32.Security;

namespace DirectorySecurity
{
    public class DirectoryPermission
    {
        /// <summary>
        /// The switches below map these access levels: TOTAL to GENERIC_ALL, READ to read plus
        /// execute, and MODIFIED to read, write, execute and delete. Any other value adds no ACE,
        /// so the item is left with the user's entries removed and nothing added.
        /// </summary>
        public enum Permission:uint { TOTAL = 1, READ = 2, MODIFIED = 3 }

        /// <summary>
        /// Removes every ACE for userName, first from files, then from subdirectories, then from
        /// the path itself. Throws IOException when the path is neither a directory nor a file,
        /// before that path is changed.
        /// </summary>
        private static void RemovePermission(string filename, string userName)
        {
            if (Directory.Exists(filename))
            {
                DirectoryInfo di = new DirectoryInfo(filename);
                FileInfo[] files = di.GetFiles();

                foreach (FileInfo d in files)
                {
                    RemovePermission(d.FullName, userName);
                }

                DirectoryInfo[] subDirs = di.GetDirectories();
                foreach (DirectoryInfo dInfo in subDirs)
                {
                    RemovePermission(dInfo.FullName,userName);
                }
            }
            else if (!File.Exists(filename))
                throw new IOException("File or directory '" + filename + "' does not exist, while trying to remove security ACE.");

            // Only the DACL is requested and written back, so the owner, group and SACL are left
            // as they were.
            SecurityDescriptor sd = SecurityDescriptor.GetFileSecurity(filename, SECURITY_INFORMATION.DACL_SECURITY_INFORMATION);

            Dacl dacl = sd.Dacl;

            dacl.RemoveAces(new Sid(userName));
            sd.SetDacl(dacl);

            sd.SetFileSecurity(filename, SECURITY_INFORMATION.DACL_SECURITY_INFORMATION);
        }

        /// <summary>
        /// Unlike SetPermission, this does no existence check, so a path that vanishes during the
        /// walk fails inside GetFileSecurity rather than raising the IOException.
        /// </summary>
        private static void SetPermissionOnChild(string filename, string userName, Permission permission)
        {
            if (Directory.Exists(filename))
            {
                DirectoryInfo di = new DirectoryInfo(filename);
                FileInfo[] files = di.GetFiles();

                foreach (FileInfo d in files)
                {
                    SetPermissionOnChild(d.FullName, userName, permission);
                }

                DirectoryInfo[] subDirs = di.GetDirectories();
                foreach (DirectoryInfo dInfo in subDirs)
                {
                    SetPermissionOnChild(dInfo.FullName, userName, permission);
                }
            }

            SecurityDescriptor sd = SecurityDescriptor.GetFileSecurity(filename, SECURITY_INFORMATION.DACL_SECURITY_INFORMATION);

            Dacl dacl = sd.Dacl;

            // Removing first leaves one ACE per user per item: calling with READ and then with
            // TOTAL leaves only the GENERIC_ALL entry, not both.
            dacl.RemoveAces(new Sid(userName));

			switch (permission)
			{
				case Permission.TOTAL:
					// Child items also get INHERITED_ACE, which marks the entry as inherited
					// rather than set directly; the root's ACE in SetPermission leaves that flag
					// off.
					dacl.AddAce(new AceAccessAllowed(new Sid(userName), AccessType.GENERIC_ALL, (AceFlags.CONTAINER_INHERIT_ACE | AceFlags.OBJECT_INHERIT_ACE | AceFlags.INHERITED_ACE)));
					break;
				case Permission.READ:
					dacl.AddAce(new AceAccessAllowed(new Sid(userName), AccessType.GENERIC_EXECUTE | AccessType.GENERIC_READ, (AceFlags.CONTAINER_INHERIT_ACE | AceFlags.OBJECT_INHERIT_ACE | AceFlags.INHERITED_ACE)));
					break;
				case Permission.MODIFIED:
					dacl.AddAce(new AceAccessAllowed(new Sid(userName), AccessType.DELETE | AccessType.GENERIC_READ | AccessType.GENERIC_WRITE | AccessType.GENERIC_EXECUTE, (AceFlags.CONTAINER_INHERIT_ACE | AceFlags.OBJECT_INHERIT_ACE | AceFlags.INHERITED_ACE)));
					break;
			}

            sd.SetDacl(dacl);

            sd.SetFileSecurity(filename, SECURITY_INFORMATION.DACL_SECURITY_INFORMATION);
        }
        
        /// <summary>
        /// Throws IOException only when the path is neither a directory nor a file. For a
        /// directory, the children are rewritten first and the root last.
        /// </summary>
        public static void SetPermission(string filename, string userName, Permission permission)
        {
            if (Directory.Exists(filename))
            {
                DirectoryInfo di = new DirectoryInfo(filename);
                FileInfo[] files = di.GetFiles();
                
                foreach (FileInfo d in files)
                {
                    SetPermissionOnChild(d.FullName, userName, permission);
                }

                DirectoryInfo[] subDirs = di.GetDirectories();
                foreach (DirectoryInfo dInfo in subDirs)
                {
                    SetPermissionOnChild(dInfo.FullName, userName, permission);
                }
            }
            else if (!File.Exists(filename))
                throw new IOException("File or directory '"+filename+"' does not exist, while trying to change security ACE.");

            SecurityDescriptor sd = SecurityDescriptor.GetFileSecurity(filename, SECURITY_INFORMATION.DACL_SECURITY_INFORMATION);

            Dacl dacl = sd.Dacl;

            dacl.RemoveAces(new Sid(userName));

			switch (permission)
			{
				case Permission.TOTAL:
					// CONTAINER_INHERIT_ACE and OBJECT_INHERIT_ACE let the root's entry propagate
					// to subdirectories and files created under it later.
					dacl.AddAce(new AceAccessAllowed(new Sid(userName), AccessType.GENERIC_ALL, (AceFlags.CONTAINER_INHERIT_ACE | AceFlags.OBJECT_INHERIT_ACE)));
					break;
				case Permission.READ:
					dacl.AddAce(new AceAccessAllowed(new Sid(userName), AccessType.GENERIC_EXECUTE | AccessType.GENERIC_READ, (AceFlags.CONTAINER_INHERIT_ACE | AceFlags.OBJECT_INHERIT_ACE)));
					break;
				case Permission.MODIFIED:
					dacl.AddAce(new AceAccessAllowed(new Sid(userName), AccessType.DELETE | AccessType.GENERIC_READ | AccessType.GENERIC_WRITE | AccessType.GENERIC_EXECUTE, (AceFlags.CONTAINER_INHERIT_ACE | AceFlags.OBJECT_INHERIT_ACE)));
					break;
			}

            sd.SetDacl(dacl);

            sd.SetFileSecurity(filename, SECURITY_INFORMATION.DACL_SECURITY_INFORMATION);
        }
    }
}
