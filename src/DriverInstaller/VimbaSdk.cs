using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DriverInstaller
{
	public class VimbaSdk : DriverPackageBase
	{
		static readonly Guid s_productId = new Guid("{DE7873F5-282D-42e7-B9AD-EFEE55106312}");

		public VimbaSdk(ProductInstallation productInstallation, DateTime creationTime)
			: base(productInstallation, creationTime)
		{
			// This must be set before CollectInternalDependencies, which matches other products by
			// this directory prefix.
			m_installDir = productInstallation.GetInstallDir();
			if (string.IsNullOrEmpty(m_installDir))
			{
				throw new Exception("VimbaSdk: Install directory not found.");
			}

			CollectInternalDependencies();
		}

		public static new InstalledProduct[] GetInstalledProducts(Guid deviceClassGuid)
		{
			if (deviceClassGuid == DeviceClassIds.INTERFACECLASS_GUID_USB ||
				deviceClassGuid == GigEDeviceClassIds.INTERFACECLASS_GUID_GIGE)
			{ 
				// Products are listed for USB or GigE; any other class gives an empty array.
				return DriverPackageBase.GetInstalledProducts(s_productId, typeof(VimbaSdk)); 
			}
			return new InstalledProduct[0];
		} 		
		 
		public override bool IsCompatibleWith(InstalledProduct newProduct)
		{
			bool isCompatible = base.IsCompatibleWith(newProduct);
			if (!isCompatible) { isCompatible = (newProduct is VimbaSdk); }
			return isCompatible;		}

		protected override void AddDriverPackages()
		{
			// The packages come from the dependencies found at construction, so this adds nothing
			// until CollectInternalDependencies has run.
			foreach (InstalledProduct dependency in GetInternalDependencies())
			{ 
				m_driverPackages.AddRange(dependency.GetDriverPackages()); 
			}
		}

		#region PRIVATE

		/// <summary>
		/// Finds the first USB product and the first GigE product whose install directory starts
		/// with this SDK's directory. Their driver packages are marked as dependent on this SDK,
		/// and those products are queued for removal before install. The match is a plain
		/// case-sensitive string prefix.
		/// </summary>
		void CollectInternalDependencies()
		{				
			// The finally block undoes this indent even if a lookup throws.
			Trace.Indent();

			try
			{
				// collect camera sdks and filter drivers for airvision
				InstalledProduct[] fireProducts = FirePackage.GetInstalledProducts(DeviceClassIds.INTERFACECLASS_GUID_USB);
				
				foreach (InstalledProduct firePackage in fireProducts)
				{
					// break at first match (two or more airvision installation could be registered on the system!!!)
					Trace.WriteLine(String.Format("Interface: {0} StartsWith {1} ?", firePackage.GetInstallDir(), GetInstallDir()));
					if (firePackage.GetInstallDir().StartsWith(GetInstallDir()))
					{ 
						Trace.WriteLine("==> Yes");

						// stop install for dependencies TL, SYS and filters later on
						foreach (DriverPackage driverPackage in firePackage.GetDriverPackages())
						{ 
							driverPackage.SetVimbaDependent(this); 
						}

						// we need to unistall it before we install the new one
						m_invokeBeforeUninstall.Add(firePackage);

						// Only the first match counts, even when several are registered.
						break;
					}
				}

				// collect gige sdks and filter drivers for airvision
				InstalledProduct[] gigeProducts = GigETL.GetInstalledProducts(GigEDeviceClassIds.INTERFACECLASS_GUID_GIGE);

				foreach (InstalledProduct gigePackage in gigeProducts)
				{
					// break at first match (two or more airvision installation could be registered on the system!!!)
					Trace.WriteLine(String.Format("Interface: {0} StartsWith {1} ?", gigePackage.GetInstallDir(), GetInstallDir()));
					if (gigePackage.GetInstallDir().StartsWith(GetInstallDir()))
					{
						Trace.WriteLine("==> Yes");

						// stop install for dependencies TL, SYS and filters later on
						foreach (DriverPackage driverPackage in gigePackage.GetDriverPackages())
						{ 
							driverPackage.SetVimbaDependent(this); 
						}

						// we need to unistall it before we install the new one
						m_invokeBeforeUninstall.Add(gigePackage);

						// Only the first matching GigE product is taken.
						break;
					}
				}
			}
			finally { Trace.Unindent(); }
		}		
		#endregion

	}
}
