/*
 * Wraps a KioskScreenSaver as a clsProperty value held in oValue. ToKioskScreenSaver turns null or
 * any other type into a new empty schedule. Serialization stores the schedule under the single key
 * "c".
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using CyvoLix;

namespace BrinoZa
{
	[Serializable]
	public class PropScreenSaver : clsProperty, ISerializable, System.ICloneable
	{
		/// <summary>
		/// A schedule that is passed in is returned as the same object, not a copy.
		/// </summary>
		public static KioskScreenSaver ToKioskScreenSaver(object p) {
			if (p==null) return new KioskScreenSaver();
			if (p is KioskScreenSaver) return (KioskScreenSaver)p;
			else return new KioskScreenSaver();			
		}
		public PropScreenSaver() {
			oValue = new KioskScreenSaver();
		}
		public PropScreenSaver(object p) {
			oValue = ToKioskScreenSaver(p);
		}
		/// <summary>
		/// Values that are null or not a KioskScreenSaver are rejected and leave oValue unchanged.
		/// </summary>
		public override bool setProperty(object oVal) {
			if (PropScreenSaverDesc.IsValidValue(oVal)) {
				oValue = oVal;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Stores an empty schedule when oValue is not a KioskScreenSaver, so the constructor's
		/// cast always has a schedule to read.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			KioskScreenSaver v = PropScreenSaver.ToKioskScreenSaver(oValue);
			info.AddValue("c", v, typeof(KioskScreenSaver));
		}

		protected PropScreenSaver(SerializationInfo info, StreamingContext context) {
			oValue = (KioskScreenSaver)info.GetValue("c", typeof(KioskScreenSaver));
		}
		public new object Clone()
		{
			return Clone2();
		}
	}
}
