namespace DriverInstaller
{
	/// <summary>
	/// An installed product, as every product is handled.
	/// </summary>
	public abstract class InstalledProduct
	{
		public abstract string GetInstallDir();

		public abstract DriverPackage[] GetDriverPackages();

		/// <summary>
		/// Whether newProduct may replace this product.
		/// </summary>
		public abstract bool IsCompatibleWith(InstalledProduct newProduct);
	}
}
