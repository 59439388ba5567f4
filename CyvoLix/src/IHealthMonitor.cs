using System;

namespace CyvoLix
{
	/// <summary>
	/// A performer that drives a device and can tell how the device is; it is registered with
	/// clsAppGlobals.RegisterDeviceMonitor.
	/// </summary>
	public interface IHealthMonitor
	{
		/// <summary>
		/// The name of the device.
		/// </summary>
		string DeviceID();
		/// <summary>
		/// "OK", the current error message, or "" when the device cannot be reached now.
		/// </summary>
		string HealthInfo();
	}
}
