/*
 * Describes an installed product whose install directory is read from an HKLM registry value. It
 * reports installed products only for the USB interface class. It builds a single USB driver
 * package from a driver folder chosen by process bitness, and that package also copies two SDK
 * DLLs into the system folders. The constructor throws when no install directory is found, so
 * AddDriverPackages can always read m_installDir. Compatibility follows the base rule, with
 * VimbaSdk added as an extra match.
 */
using Microsoft.Win32;
using System;
using System.IO;

namespace DriverInstaller
{
	public class FirePackage : DriverPackageBase
	{
		/// <summary>
		/// Passed to the base lookup in GetInstalledProducts, which ties installation records to
		/// this class.
		/// </summary>
		static readonly Guid s_productId = new Guid("{81863D0F-32CC-41b6-9781-36E3834A67C6}");

		public FirePackage(ProductInstallation productInstallation, DateTime creationTime)
			: base(productInstallation, creationTime)
		{
			// A missing key or value leaves this null, so the check below throws.
			m_installDir = null;

			// eval own install directory from registry
			using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Allied Vision Technologies\GARVIDEXCamBlkFire"))
			{
				if (rk != null){ m_installDir = (string)rk.GetValue("InstallDir"); }
			}

			// Because this throws, no instance exists without an install directory.
			if (string.IsNullOrEmpty(m_installDir)) 
			{ 
				throw new Exception("FirePackage: FirePackage install directory not found."); 
			}
		}
			
		/// <summary>
		/// The `new` keyword hides the base static method, so it only runs when called through this
		/// type. Any class other than USB gets an empty array, never null.
		/// </summary>
		public static new InstalledProduct[ ] GetInstalledProducts(Guid deviceClassGuid)
		{
			if (deviceClassGuid == DeviceClassIds.INTERFACECLASS_GUID_USB)
			{ 
				return DriverPackageBase.GetInstalledProducts(s_productId, typeof(FirePackage)); 
			}			
			return new InstalledProduct[0];
		} 		
		 
		protected override void AddDriverPackages()
		{			
			// PROCESSOR_ARCHITECTURE reads "x86" inside a 32-bit process even on 64-bit Windows,
			// so this tests the process bitness. For example, a 64-bit process uses
			// software\driverxp_x64.
			bool bIs64BitProcess = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE") == "AMD64";
			string subDir = bIs64BitProcess ? @"software\driverxp_x64" : @"software\driverxp_x86"; 

			DriverPackage driverPackage = AddDriverPackage(DeviceClassIds.INTERFACECLASS_GUID_USB, 
				Path.Combine(m_installDir, subDir), DRIVERPACKAGE_FILE_USB, FINFPATH_USB);

			// When AddDriverPackage yields null, no files are queued and nothing is added.
			if (driverPackage!=null)
			{
				// add sdk files to the system directories: the System folder takes the process's own
				// architecture, so a 64-bit process copies the 64-bit DLLs there
				string binDir = bIs64BitProcess ? @"bin\win64-vc120" : @"bin\win32-vc120";
				string source = Path.Combine(Path.Combine(m_installDir, binDir), "GARVIDEXCamAPI.dll");
				string destination = Path.Combine(PathLocations.GetPath(PathLocations.Folder.System), "GARVIDEXCamAPI.dll");
				driverPackage.AddFile(source, destination);

				source = Path.Combine(Path.Combine(m_installDir, binDir), "GARVIDEXCamBlkFire.dll");
				destination = Path.Combine(PathLocations.GetPath(PathLocations.Folder.System), "GARVIDEXCamBlkFire.dll");
				driverPackage.AddFile(source, destination);

				// The extra copies of the 32-bit DLLs into the System_x86 folder happen only in a
				// 64-bit process.
				if (bIs64BitProcess)
				{
					source = Path.Combine(Path.Combine(m_installDir, @"bin\win32-vc120"), "GARVIDEXCamAPI.dll");
					destination = Path.Combine(PathLocations.GetPath(PathLocations.Folder.System_x86), "GARVIDEXCamAPI.dll");
					driverPackage.AddFile(source, destination);

					source = Path.Combine(Path.Combine(m_installDir, @"bin\win32-vc120"), "GARVIDEXCamBlkFire.dll");
					destination = Path.Combine(PathLocations.GetPath(PathLocations.Folder.System_x86), "GARVIDEXCamBlkFire.dll");
					driverPackage.AddFile(source, destination);
				}
				
				// The package is added only after all of its file copies are queued.
				m_driverPackages.Add(driverPackage); 
			}		
		}
				
		public override bool IsCompatibleWith(InstalledProduct newProduct)
		{
			bool isCompatible = base.IsCompatibleWith(newProduct);
			// Besides the base rule, any VimbaSdk may replace this product.
			if (!isCompatible) { isCompatible = (newProduct is VimbaSdk); }
			return isCompatible;
		}
	}
}
