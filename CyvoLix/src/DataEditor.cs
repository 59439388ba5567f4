using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// Base of the cell editors of a data grid column. The grid sets currentValue before the
	/// editor is used and listens to OnPickValue for the value the user picks.
	/// </summary>
	[Serializable]
	public abstract class DataEditor : ICloneable, ISerializable
	{
		public object currentValue = null;
		[NonSerialized]
		protected Form form = null;
		[field: NonSerialized]
		public event fnOnPickValue OnPickValue;

		protected DataEditor()
		{
		}

		/// <summary>
		/// Keeps the picked value as the current one and passes it to the grid.
		/// </summary>
		protected void FirePickValue(object value)
		{
			currentValue = value;
			if (OnPickValue != null)
				OnPickValue(this, value);
		}

		public abstract object Clone();

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}
	}
}
