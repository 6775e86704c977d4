/*
 * Gives the Everyone group full control of an existing directory, inherited by subdirectories but
 * not by files; SetAccessRule first drops any earlier allow rule for that group.
 */
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace GalvaVan.Utilities
{

    public class FileAccessRuleUtility
    {
        public static void FullAccess(string filePath) {
            var sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            var rule = new FileSystemAccessRule(sid, FileSystemRights.FullControl,
            InheritanceFlags.ContainerInherit,
            PropagationFlags.None,
            AccessControlType.Allow);
            var directorySecurity = Directory.GetAccessControl(filePath);
            directorySecurity.SetAccessRule(rule);
            Directory.SetAccessControl(filePath,directorySecurity);
        }
    }
}
