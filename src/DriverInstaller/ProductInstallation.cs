using Microsoft.Win32;
using System;
using System.Globalization;

namespace DriverInstaller
{
	/// <summary>
	/// An installed product as Windows records it under the Uninstall key.
	/// </summary>
	public class ProductInstallation
	{
		const string UNINSTALL_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

		readonly string m_installDir;
		readonly DateTime m_installDate;

		ProductInstallation(string installDir, DateTime installDate)
		{
			m_installDir = installDir;
			m_installDate = installDate;
		}

		/// <summary>
		/// The installations of productCode: none or one.
		/// </summary>
		public static ProductInstallation[] GetProducts(Guid productCode)
		{
			using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(UNINSTALL_KEY + productCode.ToString("B").ToUpperInvariant()))
			{
				if (rk == null) { return new ProductInstallation[0]; }

				// A missing or unreadable date stays DateTime.MinValue.
				DateTime installDate;
				DateTime.TryParseExact(rk.GetValue("InstallDate") as string, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out installDate);
				return new ProductInstallation[] { new ProductInstallation(rk.GetValue("InstallLocation") as string, installDate) };
			}
		}

		public string GetInstallDir()
		{
			return m_installDir;
		}

		public DateTime GetInstallDate()
		{
			return m_installDate;
		}
	}
}
