using System;
using System.Collections.Generic;
using System.Reflection;

namespace CyvoLix
{
	/// <summary>
	/// An assembly registered in the toolbox and the performer types found in it: public classes
	/// implementing IPerformer with a public constructor without parameters, except pages and
	/// internal pseudo-performers.
	/// </summary>
	public class clsTypeAssembly
	{
		public string FileName = "";
		public string AssemblyName = "";
		public clsControlType[] Types = new clsControlType[0];
		private Assembly asm = null;

		public clsTypeAssembly(Assembly a, int index)
		{
			asm = a;
			AssemblyName = a.FullName;
			try
			{
				FileName = a.Location;
			}
			catch
			{
			}
			List<clsControlType> lst = new List<clsControlType>();
			foreach (Type t in PerformerTypes(a))
				lst.Add(new clsControlType(index, lst.Count, t));
			Types = lst.ToArray();
		}
		public Assembly LoadedAssembly
		{
			get { return asm; }
		}
		public int TypeCount
		{
			get { return Types.Length; }
		}
		/// <summary>
		/// The assembly's position in clsTypes changed: its types carry the new index.
		/// </summary>
		public void SetIndex(int index)
		{
			for (int i = 0; i < Types.Length; i++)
				Types[i].AssemblyIndex = index;
		}
		public Type GetPerformerType(int nType)
		{
			if (nType < 0 || nType >= Types.Length)
				return null;
			return Types[nType].PerformerType;
		}
		public static bool IsPerformerType(Type t)
		{
			if (!t.IsClass || t.IsAbstract || !t.IsPublic)
				return false;
			if (!typeof(IPerformer).IsAssignableFrom(t) || typeof(EPForm).IsAssignableFrom(t))
				return false;
			if (t.GetInterface("IInternal") != null)
				return false;
			return t.GetConstructor(Type.EmptyTypes) != null;
		}
		public static Type[] PerformerTypes(Assembly a)
		{
			Type[] all;
			try
			{
				all = a.GetExportedTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				all = e.Types;
			}
			List<Type> lst = new List<Type>();
			foreach (Type t in all)
			{
				if (t != null && IsPerformerType(t))
					lst.Add(t);
			}
			lst.Sort(delegate(Type x, Type y) { return string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase); });
			return lst.ToArray();
		}
		public override string ToString()
		{
			return asm == null ? AssemblyName : asm.GetName().Name;
		}
	}
}
