using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DriverInstaller;

[System.Serializable]
public sealed class ContextualException : AppFaultException
{
    /// <summary>
    /// innerException must not be null, because its Message is read while the message is built and
    /// a null one fails before the base constructor runs.
    /// </summary>
    public ContextualException(string context, string detail, System.Exception innerException): base(String.Concat(new string[]{ResourceStrings.GetString(-1769381309), context, ResourceStrings.GetString(-1769378396), detail, ResourceStrings.GetString(-1769378387), innerException.Message}), innerException)
    {
    }
    protected ContextualException(SerializationInfo info, StreamingContext context): base(info, context)
    {
    }
}


[System.Serializable]
public sealed class BadQuerySyntaxException : CodedExceptionBase
{
    /// <summary>
    /// Every constructor ends up here, so the code is always 1615.
    /// </summary>
    public BadQuerySyntaxException(string message, Exception innerException): base(1615, message, innerException)
    {
    }
    public BadQuerySyntaxException(string message): this(message, null)
    {
    }
    public BadQuerySyntaxException(): this(null, null)
    {
    }
    protected BadQuerySyntaxException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}

static class Program
{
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
            drivers.AddRange(product.GetDriverPackages());
        }

        DriverListGrid grid = new DriverListGrid();
        grid.Dock = DockStyle.Fill;
        grid.SetContextMenu(new ContextMenuStrip());
        grid.LoadItems(drivers.ToArray());
        grid.RefreshRowStyles(new SelectionFilter[0]);

        Form form = new Form();
        form.Text = "Driver Installer";
        form.Controls.Add(grid);
        return form;
    }
}
