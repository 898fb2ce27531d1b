/*
 * UI tests for the DriverListGrid in the main window. Each test builds the window with
 * Program.CreateMainWindow, shows it, and takes its first control as the grid. Dispose then closes
 * the form and the TestMachine. The three DriverItems differ in what the third column shows: the
 * WinReg Guid, the SourceFile when WinReg has no Guid, or the DefaultSource when WinReg is absent.
 * Clicks and keys are simulated by calling Control's protected On* methods through reflection, not
 * by real input. Row 0 is the header, so driver rows start at 1.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DriverInstaller;
using SourceGrid;
using Xunit;

public class WindowTests : IDisposable
{
    readonly TestMachine machine = new TestMachine();
    /// <summary>
    /// Only this item has an OemInfName, which becomes the tooltip of its first cell.
    /// </summary>
    readonly DriverItem withGuid = new DriverItem { DriverName = "a.inf", DriverPath = "dirA", OemInfName = "oem.inf", WinReg = new LocationInfo { Guid = Guid.NewGuid() } };
    readonly DriverItem withoutGuid = new DriverItem { DriverName = "b.inf", SourceFile = "source.inf", WinReg = new LocationInfo() };
    readonly DriverItem withoutWinReg = new DriverItem { DriverName = "c.inf", DefaultSource = "default" };
    Form form;

    public void Dispose()
    {
        // Every test calls Open, so form is set by the time Dispose runs.
        form.Dispose();
        machine.Dispose();
    }

    DriverListGrid Open()
    {
        form = Program.CreateMainWindow();
        form.Show();
        // This relies on the grid being the form's first control.
        return (DriverListGrid)form.Controls[0];
    }

    DriverListGrid OpenWithItems()
    {
        DriverListGrid grid = Open();
        grid.LoadItems(new[] { withGuid, withoutGuid, withoutWinReg });
        // An empty filter list gives every row the normal style before a test applies its own
        // filters.
        grid.RefreshRowStyles(new SelectionFilter[0]);
        return grid;
    }

    static void Raise(Control control, string handler, EventArgs e)
    {
        // The protected method is looked up on Control by name. Because it is virtual, the grid's
        // override is the one that runs.
        typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
    }

    static void Click(DriverListGrid grid, int row, int column)
    {
        Rectangle cell = grid.PositionToRectangle(new Position(row, column));
        // The point is the cell's centre: a cell at X 100 with width 80 gives x 140.
        MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
        Raise(grid, "OnMouseDown", e);
        // Mouse down then mouse up forms one click.
        Raise(grid, "OnMouseUp", e);
    }

    [Fact]
    public void TheStartListsTheDriverPackagesOfTheInstalledProducts()
    {
        string installDir = Path.Combine(machine.Root, "universal");
        // With a null location no InstallLocation value is written, so the folder comes only from
        // InstallDir under the product key.
        machine.Register(TestMachine.UniversalPackageId, null);
        machine.SetInstallDir(TestMachine.UniversalPackageKey, installDir);
        machine.AddInf(installDir, "driverxp_x86", DriverPackageBase.DRIVERPACKAGE_FILE_USB);

        DriverListGrid grid = Open();
        // One header row plus the single USB package row.
        Assert.Equal(2, grid.RowsCount);
        Assert.Equal(DriverPackageBase.DRIVERPACKAGE_FILE_USB, grid[1, 0].Text);
        Assert.Equal(Path.Combine(installDir, @"software\driverxp_x86"), grid[1, 1].Text);
        Assert.Equal(DeviceClassIds.INTERFACECLASS_GUID_USB.ToString(), grid[1, 2].Text);
    }

    [Fact]
    public void LoadItemsShowsOneRowPerDriverAndReplacesThemOnReload()
    {
        DriverListGrid grid = OpenWithItems();
        // One header row plus three item rows.
        Assert.Equal(4, grid.RowsCount);
        Assert.Same(withoutGuid, grid.Rows[2].Tag);
        Assert.Equal(withGuid.WinReg.Guid.ToString(), grid[1, 2].Text);
        Assert.Equal("source.inf", grid[2, 2].Text);
        Assert.Equal("default", grid[3, 2].Text);
        Assert.Equal("oem.inf", grid[1, 0].ToolTipText);
        // Without an OemInfName the tooltip stays null.
        Assert.Null(grid[2, 0].ToolTipText);

        // A reload replaces the rows rather than adding to them.
        grid.LoadItems(new[] { withoutWinReg });
        Assert.Equal(2, grid.RowsCount);
        Assert.Same(withoutWinReg, grid.Rows[1].Tag);
    }

    [Fact]
    public void SelectionFollowsClicksAndCtrlA()
    {
        DriverListGrid grid = OpenWithItems();
        // With nothing selected the result is null, not an empty array. Clicking the header does
        // not change that.
        Assert.Null(grid.GetSelectedItems());
        Click(grid, 0, 0);
        Assert.Null(grid.GetSelectedItems());

        Click(grid, 2, 1);
        Assert.Equal(new[] { withoutGuid }, grid.GetSelectedItems());
        // A click on another row replaces the selection.
        Click(grid, 3, 0);
        Assert.Equal(new[] { withoutWinReg }, grid.GetSelectedItems());

        // Ctrl+A selects every item, in row order.
        Raise(grid, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.A));
        Assert.Equal(new[] { withGuid, withoutGuid, withoutWinReg }, grid.GetSelectedItems());
    }

    [Fact]
    public void RowsOfActiveFiltersAreGreyedAndLoseTheirMenuButton()
    {
        DriverListGrid grid = OpenWithItems();
        // Both filters grey their rows whether or not IsRemoved is set. Row 3 has no filter and
        // keeps the normal style.
        grid.RefreshRowStyles(new[]
        {
            new SelectionFilter { Driver = withGuid },
            new SelectionFilter { Driver = withoutGuid, IsRemoved = true }
        });
        Assert.Equal(SystemColors.GrayText, grid[1, 0].View.ForeColor);
        Assert.Equal(SystemColors.GrayText, grid[1, 1].View.ForeColor);
        Assert.NotEqual(SystemColors.GrayText, grid[2, 0].View.ForeColor);

        // Column 2 holds the menu button. On a greyed row, clicking it does not show the menu.
        Click(grid, 1, 2);
        Assert.False(grid.GetContextMenu().Visible);
        Click(grid, 2, 2);
        Assert.True(grid.GetContextMenu().Visible);
    }

    [Fact]
    public void MenuButtonOpensTheContextMenuAtTheCell()
    {
        DriverListGrid grid = OpenWithItems();
        Click(grid, 3, 2);
        Rectangle cell = grid.PositionToRectangle(new Position(3, 2));
        Assert.True(grid.GetContextMenu().Visible);
        // The menu opens with its corner at the cell's top-right, converted to screen coordinates.
        Assert.Equal(grid.PointToScreen(new Point(cell.Right, cell.Top)), grid.GetContextMenu().Location);
    }
}
