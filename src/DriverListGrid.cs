using System;
using System.Collections.Generic;
using System.Drawing;
using SourceGrid;
using System.Windows.Forms;

/// <summary>
/// List of all drivers found either on HDD or in CD/DVD
/// </summary>
public sealed class DriverListGrid : CustomGridControl
{
    /// <summary>
    /// Column in DriverListGrid
    /// </summary>
    public enum Column
    {
        Name = 0,
        Location ,
        DriverSource
    }

    protected ContextMenuStrip contextMenu;
    protected ContextMenuController MenuController; // we use 1 menu controller for the whole driver's list
    protected TooltipStyle CellTooltip; // we use 1 tooltip controller for the whole driver's list
    protected ButtonClickBehavior MenuButtonClick; // we use 1 menu-opening button behavior for the driver source column
    protected StringCellModel TextModel; // we use 1 editor for the whole driver's list

    /// <summary>
    /// constructor
    /// </summary>
    public DriverListGrid()
    {
        // Columns come from the enum names, in enum order, and each header text is looked up as
        // "DrvList:Column:" plus the name. LoadItems and RefreshRowStyles address the columns by the
        // same enum, so each value stays under its header.
        string[] columnNames = System.Enum.GetNames(typeof(DriverListGrid.Column));
        ColumnsCount = columnNames.Length;
        FixedRows = 1;
        // Row 0 is the only fixed row and holds the headers. Driver rows start at index 1.
        Rows.Insert(0);
        for (int c = 0; c < columnNames.Length; c++)
        {
            ColumnDescriptor colName = ColumnDescriptor.SetText(ResourceProvider.GetInstance().GetString("DrvList:Column:" + columnNames[c]));
            Columns[c].Width = colName.GetSize();
            HeaderCell headerCell = new HeaderCell(colName.Text);
            headerCell.AutomaticSortEnabled = false;
            this[0, c] = headerCell;
        }

        foreach (GridRow r in Columns)
            r.SortDirection = SortDirection.None;

        CellTooltip = new TooltipStyle();
        CellTooltip.IsBalloon = false;
        MenuButtonClick = new ButtonClickBehavior();
        MenuButtonClick.Executed += new EventHandler(ShowMenuAtCell);
        TextModel = new StringCellModel(typeof(string));
        TextModel.EditableMode = SourceGrid.EditableMode.None;
    }

    /// <summary>
    /// Contextual menu to download updates, install all, dump all, etc.
    /// </summary>
    public ContextMenuStrip GetContextMenu()
    {
        return contextMenu;
    }

    /// <summary>
    /// Sets the contextual menu shown by all cells
    /// </summary>
    /// <param name="menu"></param>
    public void SetContextMenu(ContextMenuStrip menu)
    {
        contextMenu = menu;

        // this will make all cells show context menu
        MenuController = new ContextMenuController(contextMenu);
    }

    /// <summary>
    /// Get a list of the drivers in the selected rows
    /// </summary>
    /// <returns></returns>
    public DriverItem[] GetSelectedItems()
    {
        // nothing is selected
        if (Selection.IsEmpty())
            return null;

        // user selected some rows
        List<DriverItem> driverInfo = new List<DriverItem>();
        RangeRegion selectedRegion = Selection.GetSelectionRegion();
        int[] rowsIndex = selectedRegion.GetRowsIndex();
        foreach (int rowIndex in rowsIndex)
        {
            driverInfo.Add((DriverItem)Rows[rowIndex].Tag);
        }
        return driverInfo.ToArray(); // return a copy
    }

    /// <summary>
    /// Refresh driver grid based on the query results 
    /// </summary>
    /// <param name="results"></param>
    public void LoadItems(DriverItem[] results)
    {
        // Removes every row after the header, so the header survives repopulation. An empty result
        // leaves only the header.
        if (Rows.Count > 1) // we clear for repopulation
            Rows.RemoveRange(1, Rows.Count - 1);

        foreach (DriverItem driver in results)
        {
            int rowIndex = Rows.Count;
            Rows.Insert(rowIndex);
            Rows[rowIndex].Tag = driver; // back-link data class
            Rows[rowIndex].Height = 23; // smaller default rows

            // driver name
            string oemInfName = driver.OemInfName;
            LocationInfo oem = driver.WinReg;
            string oemKeyString = oem == null ? null : ResourceProvider.GetInstance().GetString("DrvList:Cell:GarvidexFileLocation") + oem.Guid;
            string sourceText;
            // Source text falls back in order: DefaultSource when there is no WinReg, SourceFile
            // when WinReg has no Guid, otherwise the Guid.
            if (oem == null)
                sourceText = driver.DefaultSource;
            else if (oem.Guid == null)
                sourceText = driver.SourceFile;
            else
                sourceText = oem.Guid.ToString();

            this[rowIndex, (int)Column.Name] = new TextCell(driver.DriverName);
            this[rowIndex, (int)Column.Name].Editor = TextModel;
            if (!string.IsNullOrEmpty(oemInfName))
            {
                this[rowIndex, (int)Column.Name].ToolTipText = oemInfName;
                this[rowIndex, (int)Column.Name].AddController(CellTooltip);
            }
            this[rowIndex, (int)Column.Name].AddController(MenuController);

            // driver physical location in HDD
            this[rowIndex, (int)Column.Location] = new TextCell(driver.DriverPath);
            this[rowIndex, (int)Column.Location].Editor = TextModel;
            this[rowIndex, (int)Column.Location].AddController(MenuController);

            // driver source
            DriverSourceCell c = new DriverSourceCell(sourceText);
            c.Image = ResourceProvider.GetSourceImage();
            this[rowIndex, (int)Column.DriverSource] = c;
            if (!string.IsNullOrEmpty(oemKeyString))
            {
                this[rowIndex, (int)Column.DriverSource].ToolTipText = oemKeyString;
                this[rowIndex, (int)Column.DriverSource].AddController(CellTooltip);
            }
            this[rowIndex, (int)Column.DriverSource].AddController(MenuController);
        }
    }

    /// <summary>
    /// Refresh row views: rows whose drivers match a filter entry are greyed out.
    /// </summary>
    /// <param name="filters"></param>
    public void RefreshRowStyles(SelectionFilter[] filters)
    {
        SourceGrid.Cells.Views.Cell namesColumnView = new SourceGrid.Cells.Views.Cell();
        SourceGrid.Cells.Views.Cell statusColumnView = new SourceGrid.Cells.Views.Cell(namesColumnView);
        statusColumnView.ForeColor = System.Drawing.SystemColors.GrayText;
        SourceGrid.Cells.Views.Button buttonView = new SourceGrid.Cells.Views.Button();
        buttonView.ImageMargin = new DevAge.Drawing.Padding(2, 0, 0, 0);
        buttonView.ImageAlign = DevAge.Drawing.ContentAlignment.MiddleRight;
        buttonView.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
        ButtonCellView viewShowPluginButton = new SourceGrid.Cells.Views.Button(buttonView);
        viewShowPluginButton.ForeColor = System.Drawing.SystemColors.ControlDark;

        // Starts at FixedRows so the header row, which has no DriverItem tag, is skipped.
        for (int rowIndex = FixedRows; rowIndex < RowsCount; rowIndex++)
        {
            DriverItem driver = (DriverItem)Rows[rowIndex].Tag;

            bool registered = true;
            foreach (SelectionFilter d in filters)
            {
                // A row is greyed when any filter that is not removed refers to its driver by ==.
                if (!d.IsRemoved && d.Driver == driver)
                {
                    registered = false;
                    break;
                }
            }
            this[rowIndex, (int)Column.Name].View = (registered ? namesColumnView : statusColumnView);
            this[rowIndex, (int)Column.Location].View = (registered ? namesColumnView : statusColumnView);
            this[rowIndex, (int)Column.DriverSource].View = (registered ? buttonView : viewShowPluginButton);
            // Removing before re-adding keeps repeated refreshes from attaching the button
            // behavior twice. Greyed rows are left without it.
            this[rowIndex, (int)Column.DriverSource].RemoveController(MenuButtonClick);
            if (registered)
                this[rowIndex, (int)Column.DriverSource].AddController(MenuButtonClick);
        }
        Refresh();
    }

    private void ShowMenuAtCell(object sender, EventArgs e)
    {
        // The cell arguments arrive as the sender, not as e.
        CellEventArgs args = (CellEventArgs)sender;
        Rectangle cellRect = args.Grid.PositionToRectangle(args.Position);
        // The menu opens at the cell's top-right corner, in grid coordinates.
        Point location = new Point(cellRect.Right, cellRect.Top);
        contextMenu.Show(this, location);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        // Ctrl+A selects all driver rows
        if (e.Modifiers == Keys.Control && e.KeyCode == Keys.A && RowsCount > FixedRows)
        {
            // With 5 rows and FixedRows 1, this selects rows 1 to 4 across all 3 columns.
            SourceGrid.Range range = SourceGrid.Range.From(new SourceGrid.Position(FixedRows, 0), RowsCount - FixedRows, ColumnsCount);
            Selection.SelectRange(range, true);
        }
    }
}
