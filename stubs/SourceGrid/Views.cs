// Stand-in for the SourceGrid grid library: the views that say how a cell is drawn.
using System.Drawing;

namespace SourceGrid.Cells.Views
{
	public class Cell
	{
		public Cell()
		{
			ForeColor = SystemColors.ControlText;
		}

		public Cell(Cell other)
		{
			ForeColor = other.ForeColor;
		}

		public Color ForeColor { get; set; }
	}

	public class Button : ButtonCellView
	{
		public Button() { }

		public Button(Button other) : base(other)
		{
			ImageMargin = other.ImageMargin;
			ImageAlign = other.ImageAlign;
			TextAlignment = other.TextAlignment;
		}

		public DevAge.Drawing.Padding ImageMargin { get; set; }

		public DevAge.Drawing.ContentAlignment ImageAlign { get; set; }

		public DevAge.Drawing.ContentAlignment TextAlignment { get; set; }
	}
}

namespace SourceGrid
{
	/// <summary>
	/// A view that draws the cell as a button.
	/// </summary>
	public class ButtonCellView : Cells.Views.Cell
	{
		public ButtonCellView() { }

		public ButtonCellView(Cells.Views.Cell other) : base(other) { }
	}
}

namespace DevAge.Drawing
{
	public struct Padding
	{
		internal readonly float Left, Top, Right, Bottom;

		public Padding(float left, float top, float right, float bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}
	}

	public enum ContentAlignment { MiddleCenter, MiddleRight }
}
