// Stand-in for the SourceGrid grid library, which no package registry here serves: only what
// DriverListGrid calls, written from those calls. The grid paints its cells, selects rows and
// hands mouse events to the cells' controllers; it does no sorting, editing or scrolling.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SourceGrid
{
	public class CustomGridControl : Control
	{
		readonly List<GridRow> columns = new List<GridRow>();
		readonly RowsCollection rows;
		readonly GridSelection selection;
		readonly Cells.Views.Cell defaultView = new Cells.Views.Cell();
		Position hovered = new Position(-1, -1);

		public CustomGridControl()
		{
			rows = new RowsCollection(this);
			selection = new GridSelection(this);
			BackColor = SystemColors.Window;
			DoubleBuffered = true;
		}

		public int ColumnsCount
		{
			get { return columns.Count; }
			set
			{
				columns.Clear();
				for (int c = 0; c < value; c++) { columns.Add(new GridRow()); }
			}
		}

		/// <summary>
		/// The header rows at the top: drawn as headers and never selected.
		/// </summary>
		public int FixedRows { get; set; }

		public RowsCollection Rows { get { return rows; } }

		public int RowsCount { get { return rows.Count; } }

		public IList<GridRow> Columns { get { return columns; } }

		public GridSelection Selection { get { return selection; } }

		public GridCell this[int row, int column]
		{
			get { return rows[row].Cells[column]; }
			set { rows[row].Cells[column] = value; Invalidate(); }
		}

		public Rectangle PositionToRectangle(Position position)
		{
			int x = 0, y = 0;
			for (int c = 0; c < position.Column; c++) { x += columns[c].Width; }
			for (int r = 0; r < position.Row; r++) { y += rows[r].Height; }
			return new Rectangle(x, y, columns[position.Column].Width, rows[position.Row].Height);
		}

		/// <summary>
		/// The cell under point, or row and column -1 where there is none.
		/// </summary>
		Position PositionAt(Point point)
		{
			for (int r = 0; r < RowsCount; r++)
			{
				for (int c = 0; c < ColumnsCount; c++)
				{
					Position position = new Position(r, c);
					if (PositionToRectangle(position).Contains(point)) { return position; }
				}
			}
			return new Position(-1, -1);
		}

		GridCell CellAt(Position position)
		{
			if (position.Row < 0 || position.Row >= RowsCount || position.Column >= ColumnsCount) { return null; }
			return this[position.Row, position.Column];
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left) { return; }
			Focus();
			Position position = PositionAt(e.Location);
			if (position.Row >= FixedRows)
			{
				selection.SelectRange(Range.From(new Position(0, 0), RowsCount, ColumnsCount), false);
				selection.SelectRange(Range.From(new Position(position.Row, 0), 1, ColumnsCount), true);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Position position = PositionAt(e.Location);
			GridCell cell = CellAt(position);
			if (cell == null) { return; }
			// A controller may change the cell's controllers, so a copy is walked.
			foreach (CellController controller in cell.Controllers.ToArray())
			{
				controller.OnClick(new CellEventArgs(this, position), e);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Position position = PositionAt(e.Location);
			if (!position.Equals(hovered)) { Hover(position); }
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			Hover(new Position(-1, -1));
		}

		void Hover(Position position)
		{
			GridCell left = CellAt(hovered), entered = CellAt(position);
			if (left != null)
			{
				foreach (CellController controller in left.Controllers) { controller.OnMouseLeave(new CellEventArgs(this, hovered)); }
			}
			hovered = position;
			if (entered != null)
			{
				foreach (CellController controller in entered.Controllers) { controller.OnMouseEnter(new CellEventArgs(this, position)); }
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			for (int r = 0; r < RowsCount; r++)
			{
				for (int c = 0; c < ColumnsCount; c++)
				{
					if (this[r, c] != null)
					{
						PaintCell(e.Graphics, this[r, c], PositionToRectangle(new Position(r, c)), r < FixedRows, rows[r].Selected[c]);
					}
				}
			}
		}

		void PaintCell(Graphics g, GridCell cell, Rectangle rect, bool header, bool selected)
		{
			Cells.Views.Cell view = cell.View ?? defaultView;
			Cells.Views.Button button = view as Cells.Views.Button;
			Color foreColor = view.ForeColor;
			if (header)
			{
				g.FillRectangle(SystemBrushes.Control, rect);
				ControlPaint.DrawBorder3D(g, rect, Border3DStyle.RaisedInner);
			}
			else
			{
				g.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Window, rect);
				if (view is ButtonCellView)
				{
					// A frame of the highlight stays around a selected button.
					rect.Inflate(-2, -2);
					ControlPaint.DrawButton(g, rect, ButtonState.Normal);
				}
				else
				{
					g.DrawRectangle(SystemPens.ControlLight, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
					if (selected) { foreColor = SystemColors.HighlightText; }
				}
			}

			DriverSourceCell imageCell = cell as DriverSourceCell;
			if (imageCell != null && imageCell.Image != null)
			{
				DevAge.Drawing.Padding margin = button != null ? button.ImageMargin : new DevAge.Drawing.Padding();
				bool right = button != null && button.ImageAlign == DevAge.Drawing.ContentAlignment.MiddleRight;
				int x = right ? rect.Right - (int)margin.Right - imageCell.Image.Width : rect.Left + (int)margin.Left;
				int y = rect.Top + (int)margin.Top + (rect.Height - (int)(margin.Top + margin.Bottom) - imageCell.Image.Height) / 2;
				g.DrawImage(imageCell.Image, x, y, imageCell.Image.Width, imageCell.Image.Height);
			}

			TextFormatFlags align = TextFormatFlags.Left;
			if (button != null)
			{
				align = button.TextAlignment == DevAge.Drawing.ContentAlignment.MiddleCenter ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Right;
			}
			TextRenderer.DrawText(g, cell.Text, Font, rect, foreColor, align | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
		}
	}

	public class RowsCollection
	{
		readonly CustomGridControl grid;
		readonly List<RowModel> rows = new List<RowModel>();

		internal RowsCollection(CustomGridControl grid)
		{
			this.grid = grid;
		}

		public int Count { get { return rows.Count; } }

		public RowModel this[int index] { get { return rows[index]; } }

		public void Insert(int index)
		{
			rows.Insert(index, new RowModel(grid.ColumnsCount));
			grid.Invalidate();
		}

		public void RemoveRange(int index, int count)
		{
			rows.RemoveRange(index, count);
			grid.Invalidate();
		}
	}

	public class RowModel
	{
		internal readonly GridCell[] Cells;
		internal readonly bool[] Selected;

		internal RowModel(int columnsCount)
		{
			Cells = new GridCell[columnsCount];
			Selected = new bool[columnsCount];
			Height = 20;
		}

		public object Tag { get; set; }

		public int Height { get; set; }
	}

	/// <summary>
	/// A column of the grid.
	/// </summary>
	public class GridRow
	{
		public GridRow()
		{
			Width = 80;
		}

		public int Width { get; set; }

		public SortDirection SortDirection { get; set; }
	}

	public enum SortDirection { None }

	/// <summary>
	/// The selected cells; each row keeps its own.
	/// </summary>
	public class GridSelection
	{
		readonly CustomGridControl grid;

		internal GridSelection(CustomGridControl grid)
		{
			this.grid = grid;
		}

		public bool IsEmpty()
		{
			return GetSelectionRegion().GetRowsIndex().Length == 0;
		}

		public RangeRegion GetSelectionRegion()
		{
			List<int> rowsIndex = new List<int>();
			for (int r = 0; r < grid.RowsCount; r++)
			{
				if (Array.IndexOf(grid.Rows[r].Selected, true) >= 0) { rowsIndex.Add(r); }
			}
			return new RangeRegion(rowsIndex.ToArray());
		}

		public void SelectRange(Range range, bool select)
		{
			for (int r = range.Start.Row; r < range.Start.Row + range.RowCount; r++)
			{
				for (int c = range.Start.Column; c < range.Start.Column + range.ColumnCount; c++)
				{
					grid.Rows[r].Selected[c] = select;
				}
			}
			grid.Invalidate();
		}
	}

	public class RangeRegion
	{
		readonly int[] rowsIndex;

		internal RangeRegion(int[] rowsIndex)
		{
			this.rowsIndex = rowsIndex;
		}

		public int[] GetRowsIndex()
		{
			return rowsIndex;
		}
	}

	public struct Position
	{
		internal readonly int Row, Column;

		public Position(int row, int column)
		{
			Row = row;
			Column = column;
		}
	}

	public struct Range
	{
		internal Position Start;
		internal int RowCount, ColumnCount;

		public static Range From(Position start, int rowCount, int columnCount)
		{
			return new Range { Start = start, RowCount = rowCount, ColumnCount = columnCount };
		}
	}
}
