/*
 * Sets up and removes registry and file state for tests. Register writes an uninstall entry under
 * HKLM named by the product GUID, SetInstallDir records a product's install folder under the
 * vendor key, and AddInf places an empty INF file in a driver folder. Folders are meant to sit
 * under Root, a random folder in the temp path. Dispose restores PROCESSOR_ARCHITECTURE, deletes
 * the uninstall keys of the four known ids, deletes the whole vendor key tree, and deletes Root.
 * Writing under HKLM normally needs administrator rights.
 */
using System;
using System.IO;
using Microsoft.Win32;

/// <summary>
/// Registers products in the registry and lays out their driver folders; Dispose removes both.
/// </summary>
public class TestMachine : IDisposable
{
    public static readonly Guid FirePackageId = new Guid("{81863D0F-32CC-41b6-9781-36E3834A67C6}");
    public static readonly Guid GigETLId = new Guid("{A9AC78BF-0C98-42e6-B5B0-16A5B73E7D28}");
    public static readonly Guid UniversalPackageId = new Guid("{037044F0-6FD8-4f2b-9790-2D7854C4B59E}");
    public static readonly Guid VimbaSdkId = new Guid("{DE7873F5-282D-42e7-B9AD-EFEE55106312}");
    public const string VendorKey = @"SOFTWARE\Allied Vision Technologies";
    public const string FirePackageKey = VendorKey + @"\GARVIDEXCamBlkFire";
    public const string UniversalPackageKey = VendorKey + @"\DriverInstaller";
    const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

    /// <summary>
    /// The random name gives each instance its own folder. Nothing here creates it; AddInf creates
    /// it when given a path under it.
    /// </summary>
    public readonly string Root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    /// <summary>
    /// The value is captured at construction so Dispose can put it back after a test changes it.
    /// </summary>
    readonly string architecture = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");

    /// <summary>
    /// Records an installation of productId; a null installLocation or installDate is left out.
    /// </summary>
    public void Register(Guid productId, string installLocation, string installDate = null)
    {
        // The braced, upper-case form must match the key name that Dispose builds, or Dispose will
        // not remove the key.
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UninstallKey + productId.ToString("B").ToUpperInvariant()))
        {
            if (installLocation != null) key.SetValue("InstallLocation", installLocation);
            if (installDate != null) key.SetValue("InstallDate", installDate);
        }
    }

    public void SetInstallDir(string productKey, string installDir)
    {
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(productKey))
            key.SetValue("InstallDir", installDir);
    }

    /// <summary>
    /// Writes the INF file into installDir/software/subFolder.
    /// </summary>
    public void AddInf(string installDir, string subFolder, string infFile)
    {
        string folder = Path.Combine(installDir, "software", subFolder);
        Directory.CreateDirectory(folder);
        // The file is written empty.
        File.WriteAllText(Path.Combine(folder, infFile), "");
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", architecture);
        // Dispose removes uninstall keys only for these four ids.
        foreach (Guid id in new[] { FirePackageId, GigETLId, UniversalPackageId, VimbaSdkId })
            Registry.LocalMachine.DeleteSubKeyTree(UninstallKey + id.ToString("B").ToUpperInvariant(), false);
        // Passing false means a missing key is not an error. Deleting the vendor key also removes
        // FirePackageKey and UniversalPackageKey, which sit beneath it.
        Registry.LocalMachine.DeleteSubKeyTree(VendorKey, false);
        if (Directory.Exists(Root)) Directory.Delete(Root, true);
    }
}
