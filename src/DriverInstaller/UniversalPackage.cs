/*
 * Describes an installed product that answers for both the USB and the GigE interface classes. It
 * reads its install directory from an HKLM registry value and throws when that value is missing or
 * empty. It adds up to two driver packages, one per class, from fixed subfolders. Compatibility
 * follows the base rule, with VimbaSdk added as an extra match.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace DriverInstaller
{
	public class UniversalPackage : DriverPackageBase
	{
		static readonly Guid s_productId = new Guid("{037044F0-6FD8-4f2b-9790-2D7854C4B59E}");

		public UniversalPackage(ProductInstallation productInstallation, DateTime creationTime)
			: base(productInstallation, creationTime)
		{
			// eval own install directory from registry
			using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Allied Vision Technologies\DriverInstaller"))
			{
				// A missing key or value leaves m_installDir unset, so the check below throws.
				if (rk != null) { m_installDir = (string)rk.GetValue("InstallDir"); }
			}
			if (string.IsNullOrEmpty(m_installDir))
			{
				throw new Exception("UniversalPackage: Install directory not found.");
			}
		}

		public static new InstalledProduct[ ] GetInstalledProducts(Guid deviceClassGuid)
		{
			// The same lookup serves both classes, so this product can appear in each list.
			if (deviceClassGuid == DeviceClassIds.INTERFACECLASS_GUID_USB || 
				deviceClassGuid == GigEDeviceClassIds.INTERFACECLASS_GUID_GIGE)
			{
				return DriverPackageBase.GetInstalledProducts(s_productId, typeof(UniversalPackage));
			}
			return new InstalledProduct[0];
		} 		
		 
		protected override void AddDriverPackages()
		{
			// The subfolder names are fixed here, with no process-bitness check.
			DriverPackage driverPackage = AddDriverPackage(DeviceClassIds.INTERFACECLASS_GUID_USB, 
				Path.Combine(m_installDir, @"software\driverxp_x86"), DRIVERPACKAGE_FILE_USB, FINFPATH_USB);

			if (driverPackage != null) { m_driverPackages.Add(driverPackage); }
			
			// This step runs even if the USB package was null, so each class is added or skipped
			// on its own.
			driverPackage = AddDriverPackage(GigEDeviceClassIds.INTERFACECLASS_GUID_GIGE, 
				Path.Combine(m_installDir, @"software\driverxp_x64"), DRIVERPACKAGE_FILE_GIGE, FINFPATH_GIGE);

			if (driverPackage != null) { m_driverPackages.Add(driverPackage); }
		}
			
		public override bool IsCompatibleWith(InstalledProduct newProduct)
		{
			bool isCompatible = base.IsCompatibleWith(newProduct);
			// As a fallback, any VimbaSdk counts as compatible.
			if (!isCompatible) { isCompatible = (newProduct is VimbaSdk); }
			return isCompatible;
		}
	}
}
