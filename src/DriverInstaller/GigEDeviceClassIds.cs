using System;

namespace DriverInstaller
{
	public static class GigEDeviceClassIds
	{
		/// <summary>
		/// The network adapter class.
		/// </summary>
		public static readonly Guid INTERFACECLASS_GUID_GIGE = new Guid("{4D36E972-E325-11CE-BFC1-08002BE10318}");
	}
}
