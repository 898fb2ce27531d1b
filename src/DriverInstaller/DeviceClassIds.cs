using System;

namespace DriverInstaller
{
	public static class DeviceClassIds
	{
		/// <summary>
		/// The USB device interface class.
		/// </summary>
		public static readonly Guid INTERFACECLASS_GUID_USB = new Guid("{A5DCBF10-6530-11D2-901F-00C04FB951ED}");
	}
}
