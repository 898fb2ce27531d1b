using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace DriverInstaller
{
	/// <summary>
	/// A product that brings driver packages; the subclasses find its install directory and its
	/// packages.
	/// </summary>
	public abstract class DriverPackageBase : InstalledProduct
	{
		/// <summary>
		/// The INF file that marks the USB driver package in its folder, and the INF path recorded
		/// with it.
		/// </summary>
		public const string DRIVERPACKAGE_FILE_USB = "usbcam.inf";
		public const string FINFPATH_USB = @"inf\usbcam.inf";

		/// <summary>
		/// The INF file that marks the GigE driver package in its folder, and the INF path recorded
		/// with it.
		/// </summary>
		public const string DRIVERPACKAGE_FILE_GIGE = "gigecam.inf";
		public const string FINFPATH_GIGE = @"inf\gigecam.inf";

		protected string m_installDir;
		protected List<DriverPackage> m_driverPackages = new List<DriverPackage>();
		protected List<InstalledProduct> m_invokeBeforeUninstall = new List<InstalledProduct>();

		readonly DateTime m_creationTime;
		bool m_driverPackagesAdded;

		protected DriverPackageBase(ProductInstallation productInstallation, DateTime creationTime)
		{
			m_creationTime = creationTime;
		}

		/// <summary>
		/// One product of productType per installation of productId; a product whose constructor
		/// throws is left out.
		/// </summary>
		protected static InstalledProduct[] GetInstalledProducts(Guid productId, Type productType)
		{
			List<InstalledProduct> products = new List<InstalledProduct>();
			foreach (ProductInstallation installation in ProductInstallation.GetProducts(productId))
			{
				try
				{
					products.Add((InstalledProduct)Activator.CreateInstance(productType, installation, installation.GetInstallDate()));
				}
				catch (TargetInvocationException e)
				{
					Trace.WriteLine(String.Format("{0} left out: {1}", productType.Name, e.InnerException.Message));
				}
			}
			return products.ToArray();
		}

		protected abstract void AddDriverPackages();

		/// <summary>
		/// The package when packageFile exists in folder, else null; the caller adds it to the list.
		/// </summary>
		protected DriverPackage AddDriverPackage(Guid deviceClassGuid, string folder, string packageFile, string finfPath)
		{
			if (!File.Exists(Path.Combine(folder, packageFile))) { return null; }
			return new DriverPackage(deviceClassGuid, folder, packageFile, finfPath);
		}

		/// <summary>
		/// The packages are gathered on the first call only, so later calls return the same objects.
		/// </summary>
		public override DriverPackage[] GetDriverPackages()
		{
			if (!m_driverPackagesAdded)
			{
				m_driverPackagesAdded = true;
				AddDriverPackages();
			}
			return m_driverPackages.ToArray();
		}

		public override string GetInstallDir()
		{
			return m_installDir;
		}

		/// <summary>
		/// The products that are uninstalled before this one.
		/// </summary>
		public InstalledProduct[] GetInternalDependencies()
		{
			return m_invokeBeforeUninstall.ToArray();
		}

		/// <summary>
		/// A product of the same class, created no earlier than this one, may replace it.
		/// </summary>
		public override bool IsCompatibleWith(InstalledProduct newProduct)
		{
			DriverPackageBase other = newProduct as DriverPackageBase;
			return other != null && other.GetType() == GetType() && other.m_creationTime >= m_creationTime;
		}
	}
}
