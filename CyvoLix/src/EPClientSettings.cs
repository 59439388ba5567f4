using System;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// Settings that belong to the computer an application runs on (a port, a printer, a
	/// device) rather than to the application: they are kept in the registry section named by
	/// MainRegistryKey and edited by the dialog of their property descriptor.
	/// </summary>
	[Serializable]
	public abstract class EPClientSettings : EPAppReg, ISerializable, ICloneable
	{
		protected EPClientSettings()
		{
		}
		protected EPClientSettings(SerializationInfo info, StreamingContext context)
		{
		}
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}
		/// <summary>
		/// Restores what GetObjectData saved, for a derived class that sets its defaults first;
		/// this base saves nothing.
		/// </summary>
		protected void BaseConstructor(SerializationInfo info, StreamingContext context)
		{
		}
		public abstract override string MainRegistryKey { get; }
		/// <summary>
		/// Called before the settings are edited.
		/// </summary>
		public abstract void OnBeforeConfig();
		/// <summary>
		/// Called after the settings have been edited.
		/// </summary>
		public abstract void OnAfterConfig();
		/// <summary>
		/// Reads the values from the registry; this base keeps no values of its own.
		/// </summary>
		public virtual void LoadSettings()
		{
		}
		/// <summary>
		/// Writes the values to the registry; this base keeps no values of its own.
		/// </summary>
		public virtual void SaveSettings()
		{
		}
		public virtual object Clone()
		{
			return MemberwiseClone();
		}
	}
}
