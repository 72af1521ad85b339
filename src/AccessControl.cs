using System.IO;
using System.Security.AccessControl;
using System.Windows.Forms;
namespace PrintReceiverStarter
{
	internal class AccessControl
	{
		public static void SetHiddenFile(string targetFile)
		{
			try
			{
				FileAttributes fileAttributes = File.GetAttributes(targetFile);
				File.SetAttributes(targetFile, fileAttributes | FileAttributes.Hidden);
			}
			catch
			{
			}
		}
		public static void SetHiddenDir(string targetDir)
		{
			try
			{
				// File.GetAttributes also reads folder attributes; OR-ing in Hidden keeps the
				// existing ones.
				FileAttributes fileAttributes = File.GetAttributes(targetDir);
				File.SetAttributes(targetDir, fileAttributes | FileAttributes.Hidden);
			}
			catch
			{
			}
		}
		public static void SetAccessRuleFile(string targetFile, string identity)
		{
			try
			{
				if (File.Exists(targetFile))
				{
					FileInfo fileInfo = new FileInfo(targetFile);
					FileSecurity accessControl = fileInfo.GetAccessControl();
					FileSystemAccessRule rule = new FileSystemAccessRule(identity, FileSystemRights.FullControl, AccessControlType.Allow);
					// The rule joins the rules already read, so existing entries remain when the
					// set is written back.
					accessControl.AddAccessRule(rule);
					fileInfo.SetAccessControl(accessControl);
				}
			}
			catch
			{
			}
		}
		public static void SetAccessRuleDir(string targetDirectory, string identity)
		{
			try
			{
				if (Directory.Exists(targetDirectory))
				{
					DirectoryInfo directoryInfo = new DirectoryInfo(targetDirectory);
					DirectorySecurity accessControl = directoryInfo.GetAccessControl();
					// With no inheritance flags, the grant covers only the folder itself; files
					// and subfolders inside it gain nothing from this rule.
					FileSystemAccessRule rule = new FileSystemAccessRule(identity, FileSystemRights.FullControl, InheritanceFlags.None, PropagationFlags.None, AccessControlType.Allow);
					accessControl.AddAccessRule(rule);
					directoryInfo.SetAccessControl(accessControl);
				}
			}
			catch
			{
			}
		}
	}
}
