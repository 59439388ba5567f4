using System;
using System.Collections;

namespace CyvoLix
{
	/// <summary>
	/// A kind of data source a data transfer can read from: the class implementing it and its
	/// name, entry nameIndex of EPDataTransfer.objMsg. It equals its class as well as itself.
	/// </summary>
	public class DataSourceType
	{
		Type tp;
		ushort nameIndex;

		public DataSourceType(Type sourceClass, ushort nameIndex)
		{
			tp = sourceClass;
			this.nameIndex = nameIndex;
		}

		public Type SourceClass
		{
			get { return tp; }
		}

		/// <summary>
		/// A new, empty source of this kind.
		/// </summary>
		public IEPDataSource CreateDataSource()
		{
			return (IEPDataSource)Activator.CreateInstance(tp);
		}

		public override bool Equals(object obj)
		{
			if (obj is Type)
				return tp.Equals(obj);
			DataSourceType t = obj as DataSourceType;
			return t != null && tp.Equals(t.tp);
		}
		public override int GetHashCode()
		{
			return tp.GetHashCode();
		}
		public override string ToString()
		{
			return clsAppGlobals.objUIText.GetText(EPDataTransfer.objMsg, nameIndex);
		}
	}

	/// <summary>
	/// The data source kinds on offer: a database query and a text file.
	/// </summary>
	public class DataSourceTypeList
	{
		ArrayList list = new ArrayList();

		public DataSourceTypeList()
		{
			list.Add(new DataSourceType(typeof(DataSourceQuery), 0));
			list.Add(new DataSourceType(typeof(DataSourceTextFile), 1));
		}

		public int Count
		{
			get { return list.Count; }
		}
		public DataSourceType this[int index]
		{
			get { return (DataSourceType)list[index]; }
		}
	}
}
