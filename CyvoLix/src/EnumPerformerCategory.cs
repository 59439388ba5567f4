using System;

namespace CyvoLix
{
	/// <summary>
	/// A toolbox category, as the index of its name in ep.objCtrlTypes.
	/// </summary>
	public enum EnumPerformerCategory
	{
		Others = 10
	}
}
