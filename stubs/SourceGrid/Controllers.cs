// Stand-in for the SourceGrid grid library: the controllers that DriverListGrid adds to its cells;
// the grid hands them the mouse events of their cells.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SourceGrid
{
	public abstract class CellController
	{
		internal virtual void OnMouseEnter(CellEventArgs e) { }

		internal virtual void OnMouseLeave(CellEventArgs e) { }

		internal virtual void OnClick(CellEventArgs e, MouseEventArgs mouse) { }
	}

	public class CellEventArgs : EventArgs
	{
		internal CellEventArgs(CustomGridControl grid, Position position)
		{
			Grid = grid;
			Position = position;
		}

		public CustomGridControl Grid { get; private set; }

		public Position Position { get; private set; }
	}

	/// <summary>
	/// Shows the cell's ToolTipText while the mouse is over the cell.
	/// </summary>
	public class TooltipStyle : CellController
	{
		readonly ToolTip toolTip = new ToolTip();

		public bool IsBalloon
		{
			get { return toolTip.IsBalloon; }
			set { toolTip.IsBalloon = value; }
		}

		internal override void OnMouseEnter(CellEventArgs e)
		{
			Rectangle rect = e.Grid.PositionToRectangle(e.Position);
			toolTip.Show(e.Grid[e.Position.Row, e.Position.Column].ToolTipText, e.Grid, rect.Left, rect.Bottom);
		}

		internal override void OnMouseLeave(CellEventArgs e)
		{
			toolTip.Hide(e.Grid);
		}
	}

	/// <summary>
	/// Raises Executed on a left click, with the cell's CellEventArgs as the sender.
	/// </summary>
	public class ButtonClickBehavior : CellController
	{
		public event EventHandler Executed;

		internal override void OnClick(CellEventArgs e, MouseEventArgs mouse)
		{
			if (mouse.Button == MouseButtons.Left && Executed != null) { Executed(e, EventArgs.Empty); }
		}
	}

	/// <summary>
	/// Shows the menu at the mouse on a right click.
	/// </summary>
	public class ContextMenuController : CellController
	{
		readonly ContextMenuStrip menu;

		public ContextMenuController(ContextMenuStrip menu)
		{
			this.menu = menu;
		}

		internal override void OnClick(CellEventArgs e, MouseEventArgs mouse)
		{
			if (mouse.Button == MouseButtons.Right) { menu.Show(e.Grid, mouse.Location); }
		}
	}
}
