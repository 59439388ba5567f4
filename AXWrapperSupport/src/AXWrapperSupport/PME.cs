/*
 * Holds a type together with its reflected properties, fields, events and methods; each array
 * stays null until it is filled.
 */
using System;
using System.Reflection;

namespace AXWrapperSupport
{
	public class PME
	{
		public Type tp=typeof(void);
		public PropertyInfo[] pifs=null;
		public FieldInfo[] fifs=null;
		public EventInfo[] eifs=null;
		public MethodInfo[] mifs=null;

		public PME()
		{
		}
	}
}
