namespace EP
{
	/// <summary>
	/// The tag of a tree node of a performer type: data is a performer of that type.
	/// </summary>
	public class clsObjNodeType
	{
		public object data = null;
		public clsObjNodeType(object obj)
		{
			data = obj;
		}
	}
}
