/// <summary>
/// Where a driver is registered in Windows: its device class.
/// </summary>
public class LocationInfo
{
	public System.Guid? Guid { get; set; }
}
