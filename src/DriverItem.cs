/// <summary>
/// A driver as the driver list shows it, one row each.
/// </summary>
public class DriverItem
{
	public string DriverName { get; set; }
	public string DriverPath { get; set; }
	public string OemInfName { get; set; }
	public string SourceFile { get; set; }
	public string DefaultSource { get; set; }
	public LocationInfo WinReg { get; set; }
}
