/*
 * Describes an installed product for the GigE interface class. It takes its install directory from
 * the ProductInstallation record and throws when that is empty. It builds one GigE driver package
 * from a folder chosen by process bitness, with no extra files. Compatibility is exactly the base
 * rule.
 */
using System;
using System.IO;

namespace DriverInstaller
{
	public class GigETL : DriverPackageBase
	{
		static readonly Guid s_productId = new Guid("{A9AC78BF-0C98-42e6-B5B0-16A5B73E7D28}");

		public GigETL(ProductInstallation productInstallation, DateTime creationTime)
			: base(productInstallation, creationTime)
		{
			m_installDir = productInstallation.GetInstallDir();
			if (string.IsNullOrEmpty(m_installDir))
			{
				throw new Exception("GigETL: FirePackage install directory not found.");
			}
		}

		/// <summary>
		/// Any other interface class gets an empty array.
		/// </summary>
		public static new InstalledProduct[ ] GetInstalledProducts(Guid deviceClassGuid)
		{
			if (deviceClassGuid == GigEDeviceClassIds.INTERFACECLASS_GUID_GIGE)
			{
				return DriverPackageBase.GetInstalledProducts(s_productId, typeof(GigETL));
			}
			return new InstalledProduct[0];
		} 		
		 
		public override bool IsCompatibleWith(InstalledProduct newProduct)
		{
			return base.IsCompatibleWith(newProduct);
		}

		protected override void AddDriverPackages()
		{
			// A 32-bit process sees "x86" here, so it picks software\driverxp_x86.
			bool bIs64BitProcess = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE") == "AMD64";
			string subDir = bIs64BitProcess ? @"software\driverxp_x64" : @"software\driverxp_x86"; 

			DriverPackage driverPackage = AddDriverPackage(GigEDeviceClassIds.INTERFACECLASS_GUID_GIGE, 
				Path.Combine(m_installDir, subDir), DRIVERPACKAGE_FILE_GIGE, FINFPATH_GIGE);

			// A null package leaves m_driverPackages unchanged.
			if (driverPackage != null)
			{ 
				m_driverPackages.Add(driverPackage);					
			}
		}
	}
}
