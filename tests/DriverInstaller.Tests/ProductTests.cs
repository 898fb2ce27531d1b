/*
 * Tests how products are found per device class, which driverxp_x86 or driverxp_x64 folders give
 * packages, how PROCESSOR_ARCHITECTURE picks between them, which products an SDK takes as
 * dependencies, and IsCompatibleWith. xUnit builds a new instance for each test, so each test gets
 * its own TestMachine, which Dispose releases afterwards.
 */
using System;
using System.IO;
using System.Linq;
using DriverInstaller;
using Xunit;

public class ProductTests : IDisposable
{
    /// <summary>
    /// The two device-class GUIDs passed to GetInstalledProducts.
    /// </summary>
    static readonly Guid Usb = DeviceClassIds.INTERFACECLASS_GUID_USB, GigE = GigEDeviceClassIds.INTERFACECLASS_GUID_GIGE;
    readonly TestMachine machine = new TestMachine();

    public void Dispose()
    {
        machine.Dispose();
    }

    string Dir(string name)
    {
        return Path.Combine(machine.Root, name);
    }

    /// <summary>
    /// The fire and universal packages get their directory through SetInstallDir, while GigETL and
    /// the SDK get it as Register's directory argument.
    /// </summary>
    void RegisterAll()
    {
        machine.Register(TestMachine.FirePackageId, null);
        machine.SetInstallDir(TestMachine.FirePackageKey, Dir("fire"));
        machine.Register(TestMachine.GigETLId, Dir("gige"));
        machine.Register(TestMachine.UniversalPackageId, null);
        machine.SetInstallDir(TestMachine.UniversalPackageKey, Dir("universal"));
        machine.Register(TestMachine.VimbaSdkId, Dir("sdk"));
    }

    /// <summary>
    /// One count each for Usb, GigE and a fresh random GUID; for example {1, 0, 0} means the
    /// product is found for USB only. The third count is 0 in every assertion, so an unknown class
    /// gives no products.
    /// </summary>
    static int[] Counts(Func<Guid, InstalledProduct[]> getInstalledProducts)
    {
        return new[] { Usb, GigE, Guid.NewGuid() }.Select(g => getInstalledProducts(g).Length).ToArray();
    }

    [Fact]
    public void RegisteredProductsAreFoundForTheirDeviceClassesOnly()
    {
        RegisterAll();
        Assert.Equal(new[] { 1, 0, 0 }, Counts(FirePackage.GetInstalledProducts));
        Assert.Equal(new[] { 0, 1, 0 }, Counts(GigETL.GetInstalledProducts));
        // UniversalPackage and VimbaSdk are found for both device classes.
        Assert.Equal(new[] { 1, 1, 0 }, Counts(UniversalPackage.GetInstalledProducts));
        Assert.Equal(new[] { 1, 1, 0 }, Counts(VimbaSdk.GetInstalledProducts));
        Assert.Equal(Dir("fire"), FirePackage.GetInstalledProducts(Usb)[0].GetInstallDir());
        Assert.Equal(Dir("gige"), GigETL.GetInstalledProducts(GigE)[0].GetInstallDir());
    }

    [Fact]
    public void ProductWithoutInstallDirectoryIsLeftOut()
    {
        // FirePackage and UniversalPackage read their own InstallDir keys, not InstallLocation.
        machine.Register(TestMachine.FirePackageId, Dir("fire"));
        machine.Register(TestMachine.UniversalPackageId, Dir("universal"));
        machine.Register(TestMachine.GigETLId, null);
        machine.Register(TestMachine.VimbaSdkId, null);
        // Without an install directory, each list must come out empty, and no exception may reach
        // the test.
        Assert.Empty(FirePackage.GetInstalledProducts(Usb));
        Assert.Empty(UniversalPackage.GetInstalledProducts(Usb));
        Assert.Empty(GigETL.GetInstalledProducts(GigE));
        Assert.Empty(VimbaSdk.GetInstalledProducts(Usb));
    }

    [Fact]
    public void UniversalPackageTakesUsbFromX86AndGigEFromX64()
    {
        RegisterAll();
        machine.AddInf(Dir("universal"), "driverxp_x86", DriverPackageBase.DRIVERPACKAGE_FILE_USB);
        machine.AddInf(Dir("universal"), "driverxp_x64", DriverPackageBase.DRIVERPACKAGE_FILE_GIGE);
        DriverPackage[] packages = UniversalPackage.GetInstalledProducts(Usb)[0].GetDriverPackages();

        // Packages come in the order USB, then GigE, and DriverPath is the AddInf folder under
        // software, as in Dir("universal")\software\driverxp_x86.
        Assert.Equal(2, packages.Length);
        Assert.Equal(DriverPackageBase.DRIVERPACKAGE_FILE_USB, packages[0].DriverName);
        Assert.Equal(Path.Combine(Dir("universal"), @"software\driverxp_x86"), packages[0].DriverPath);
        Assert.Equal(DriverPackageBase.FINFPATH_USB, packages[0].SourceFile);
        Assert.Equal(Usb, packages[0].WinReg.Guid);
        Assert.Equal(DriverPackageBase.DRIVERPACKAGE_FILE_GIGE, packages[1].DriverName);
        Assert.Equal(Path.Combine(Dir("universal"), @"software\driverxp_x64"), packages[1].DriverPath);
        Assert.Equal(GigE, packages[1].WinReg.Guid);
    }

    [Fact]
    public void FolderWithoutTheInfGivesNoPackage()
    {
        RegisterAll();
        // The INF files are swapped, so neither folder holds the file it is checked for, and
        // AddDriverPackage returns null for both.
        machine.AddInf(Dir("universal"), "driverxp_x86", DriverPackageBase.DRIVERPACKAGE_FILE_GIGE);
        machine.AddInf(Dir("universal"), "driverxp_x64", DriverPackageBase.DRIVERPACKAGE_FILE_USB);
        Assert.Empty(UniversalPackage.GetInstalledProducts(Usb)[0].GetDriverPackages());
    }

    [Fact]
    public void FirePackageAndGigETLTakeX64OnlyOnAmd64()
    {
        RegisterAll();
        machine.AddInf(Dir("fire"), "driverxp_x64", DriverPackageBase.DRIVERPACKAGE_FILE_USB);
        machine.AddInf(Dir("gige"), "driverxp_x86", DriverPackageBase.DRIVERPACKAGE_FILE_GIGE);

        // The variable is process-wide and stays set after the test; the assembly runs its tests
        // one at a time, and each test that depends on the variable sets it itself.
        Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", "AMD64");
        // Each architecture gets a fresh GetInstalledProducts call, because GetDriverPackages
        // gathers packages only on an object's first call, so a reused product would keep the
        // first answer.
        Assert.EndsWith("driverxp_x64", FirePackage.GetInstalledProducts(Usb)[0].GetDriverPackages().Single().DriverPath);
        Assert.Empty(GigETL.GetInstalledProducts(GigE)[0].GetDriverPackages());

        Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", "x86");
        Assert.Empty(FirePackage.GetInstalledProducts(Usb)[0].GetDriverPackages());
        Assert.EndsWith("driverxp_x86", GigETL.GetInstalledProducts(GigE)[0].GetDriverPackages().Single().DriverPath);
    }

    [Fact]
    public void VimbaSdkTakesTheProductsInstalledInsideIt()
    {
        RegisterAll();
        // FirePackage lies inside the SDK's directory, GigETL elsewhere.
        machine.SetInstallDir(TestMachine.FirePackageKey, Path.Combine(Dir("sdk"), "fire"));
        machine.AddInf(Path.Combine(Dir("sdk"), "fire"), "driverxp_x86", DriverPackageBase.DRIVERPACKAGE_FILE_USB);
        machine.AddInf(Dir("gige"), "driverxp_x86", DriverPackageBase.DRIVERPACKAGE_FILE_GIGE);
        // With x86, the fire package inside the SDK takes its driverxp_x86 folder.
        Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", "x86");

        VimbaSdk sdk = (VimbaSdk)VimbaSdk.GetInstalledProducts(Usb)[0];
        // Only the product whose directory lies inside the SDK's directory becomes a dependency;
        // GigETL, which lies outside it, does not.
        InstalledProduct dependency = Assert.Single(sdk.GetInternalDependencies());
        Assert.IsType<FirePackage>(dependency);
        // The SDK lists the dependency's own package object, so both calls yield one and the same
        // instance.
        Assert.Same(dependency.GetDriverPackages().Single(), sdk.GetDriverPackages().Single());
    }

    [Fact]
    public void IsCompatibleWithTheSameClassNoEarlierOrAVimbaSdk()
    {
        RegisterAll();
        // The install date becomes each product's creation time, so gige and sdk are created as of
        // 2020-01-01, laterGige as of 2021-01-01 and earlierSdk as of 1999-01-01.
        machine.Register(TestMachine.GigETLId, Dir("gige"), "20200101");
        machine.Register(TestMachine.VimbaSdkId, Dir("sdk"), "20200101");
        InstalledProduct fire = FirePackage.GetInstalledProducts(Usb)[0], universal = UniversalPackage.GetInstalledProducts(Usb)[0];
        InstalledProduct gige = GigETL.GetInstalledProducts(GigE)[0], sdk = VimbaSdk.GetInstalledProducts(Usb)[0];
        machine.Register(TestMachine.GigETLId, Dir("gige"), "20210101");
        machine.Register(TestMachine.VimbaSdkId, Dir("sdk"), "19990101");
        InstalledProduct laterGige = GigETL.GetInstalledProducts(GigE)[0], earlierSdk = VimbaSdk.GetInstalledProducts(Usb)[0];

        // An equal creation time passes the >= test, 2021 against 2020 passes it and 2020 against
        // 2021 fails it; different classes fail, as in gige with sdk and fire with universal.
        Assert.True(gige.IsCompatibleWith(gige));
        Assert.True(gige.IsCompatibleWith(laterGige));
        Assert.False(laterGige.IsCompatibleWith(gige));
        Assert.False(gige.IsCompatibleWith(sdk));
        Assert.False(fire.IsCompatibleWith(universal));
        // Any product is expected to accept a VimbaSdk, even an earlier one, although the base
        // rule in DriverPackageBase asks for the same class and a creation time no earlier.
        Assert.True(fire.IsCompatibleWith(earlierSdk));
        Assert.True(universal.IsCompatibleWith(earlierSdk));
        Assert.True(sdk.IsCompatibleWith(earlierSdk));
    }
}
