using System;

namespace CyvoLix
{
	/// <summary>
	/// Makes a new performer of a toolbox type, given the indexes of its assembly and of the type
	/// within it; null if it cannot be made.
	/// </summary>
	public interface IPerformerFactory
	{
		object MakeObject(int nAssembly, int nType);
	}
}
