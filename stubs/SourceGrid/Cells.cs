// Stand-in for the SourceGrid grid library: the cells that DriverListGrid puts in its grid.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SourceGrid
{
	/// <summary>
	/// A cell: its text, view and controllers.
	/// </summary>
	public class GridCell
	{
		internal readonly string Text;
		internal readonly List<CellController> Controllers = new List<CellController>();

		public GridCell(string text)
		{
			Text = text;
		}

		public StringCellModel Editor { get; set; }

		public string ToolTipText { get; set; }

		/// <summary>
		/// How the cell is drawn; null draws it plain.
		/// </summary>
		public Cells.Views.Cell View { get; set; }

		public void AddController(CellController controller)
		{
			Controllers.Add(controller);
		}

		public void RemoveController(CellController controller)
		{
			Controllers.Remove(controller);
		}
	}

	public class TextCell : GridCell
	{
		public TextCell(string text) : base(text) { }
	}

	public class HeaderCell : GridCell
	{
		public HeaderCell(string text) : base(text) { }

		public bool AutomaticSortEnabled { get; set; }
	}

	/// <summary>
	/// A cell that shows an image beside its text.
	/// </summary>
	public class DriverSourceCell : GridCell
	{
		public DriverSourceCell(string text) : base(text) { }

		public Image Image { get; set; }
	}

	/// <summary>
	/// The editor of a cell; EditableMode.None is the only mode, so cells are not edited.
	/// </summary>
	public class StringCellModel
	{
		public StringCellModel(Type type) { }

		public EditableMode EditableMode { get; set; }
	}

	public enum EditableMode { None }

	public class ColumnDescriptor
	{
		ColumnDescriptor(string text)
		{
			Text = text;
		}

		public string Text { get; private set; }

		public static ColumnDescriptor SetText(string text)
		{
			return new ColumnDescriptor(text);
		}

		/// <summary>
		/// The width in pixels that the text needs.
		/// </summary>
		public int GetSize()
		{
			return TextRenderer.MeasureText(Text, Control.DefaultFont).Width + 8;
		}
	}
}
