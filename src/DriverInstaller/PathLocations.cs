/*
 * Maps Folder.System to the system directory and any other value to the 32-bit system directory.
 */
using System;

namespace DriverInstaller
{
	public static class PathLocations
	{
		public enum Folder { System, System_x86 }

		public static string GetPath(Folder folder)
		{
			return Environment.GetFolderPath(folder == Folder.System ? Environment.SpecialFolder.System : Environment.SpecialFolder.SystemX86);
		}
	}
}
