using System;
using System.IO;

namespace com.renrador.alvaDex
{
	/// <summary>
	/// Drive checks for the file tree of NewClasspathElem, on Windows and under Mono on Linux.
	/// </summary>
	public class PlatformInvokeKernel32
	{
		/// <summary>
		/// Whether the drive (or, on Linux, the mount point) can be read now.
		/// </summary>
		public static bool FDriveReady(string drive)
		{
			// DriveInfo throws for names it does not take as drives, such as a Linux mount point.
			// The folder's existence then stands in.
			try
			{
				return new DriveInfo(drive).IsReady;
			}
			catch (Exception)
			{
				return Directory.Exists(drive);
			}
		}
	}
}
