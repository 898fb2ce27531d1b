/// <summary>
/// A driver picked by a selection; the driver list greys the drivers of the filters not removed.
/// </summary>
public class SelectionFilter
{
	public bool IsRemoved { get; set; }
	public DriverItem Driver { get; set; }
}
