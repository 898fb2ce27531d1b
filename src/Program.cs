/*
 * Collects installed products from four sources, three queried with the USB interface class and
 * one with the GigE class, flattens their driver packages into one list and shows them in a grid
 * that fills the main window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DriverInstaller;

static class Program
{
    /// <summary>
    /// Windows Forms needs a single-threaded apartment on the UI thread.
    /// </summary>
    [STAThread]
    static void Main()
    {
        Application.Run(CreateMainWindow());
    }

    /// <summary>
    /// The window that lists the driver packages of the installed products.
    /// </summary>
    internal static Form CreateMainWindow()
    {
        List<InstalledProduct> products = new List<InstalledProduct>();
        products.AddRange(FirePackage.GetInstalledProducts(DeviceClassIds.INTERFACECLASS_GUID_USB));
        products.AddRange(UniversalPackage.GetInstalledProducts(DeviceClassIds.INTERFACECLASS_GUID_USB));
        products.AddRange(VimbaSdk.GetInstalledProducts(DeviceClassIds.INTERFACECLASS_GUID_USB));
        products.AddRange(GigETL.GetInstalledProducts(GigEDeviceClassIds.INTERFACECLASS_GUID_GIGE));
        List<DriverItem> drivers = new List<DriverItem>();
        foreach (InstalledProduct product in products)
        {
            // Packages keep the order of the product queries above.
            drivers.AddRange(product.GetDriverPackages());
        }

        DriverListGrid grid = new DriverListGrid();
        grid.Dock = DockStyle.Fill;
        grid.SetContextMenu(new ContextMenuStrip());
        grid.LoadItems(drivers.ToArray());
        // Called after LoadItems, with no selection filters.
        grid.RefreshRowStyles(new SelectionFilter[0]);

        Form form = new Form();
        form.Text = "Driver Installer";
        form.Controls.Add(grid);
        return form;
    }
}
