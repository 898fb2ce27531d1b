using System;
using System.Collections.Generic;

namespace DriverInstaller
{
	/// <summary>
	/// One driver package of a product, shown as one row of the driver list.
	/// </summary>
	public class DriverPackage : DriverItem
	{
		readonly List<KeyValuePair<string, string>> m_files = new List<KeyValuePair<string, string>>();
		VimbaSdk m_vimbaSdk;

		public DriverPackage(Guid deviceClassGuid, string folder, string packageFile, string finfPath)
		{
			DriverName = packageFile;
			DriverPath = folder;
			SourceFile = finfPath;
			WinReg = new LocationInfo { Guid = deviceClassGuid };
		}

		/// <summary>
		/// Records a file that is copied from source to destination with this package.
		/// </summary>
		public void AddFile(string source, string destination)
		{
			m_files.Add(new KeyValuePair<string, string>(source, destination));
		}

		/// <summary>
		/// Records the SDK this package belongs to.
		/// </summary>
		public void SetVimbaDependent(VimbaSdk sdk)
		{
			m_vimbaSdk = sdk;
		}
	}
}
