/*
 * Wraps a reflected method as a selectable member. ToString builds its display line, and
 * DefaultSupport decides whether it starts out checked.
 */
using System.Reflection;

namespace AXWrapperSupport
{
	public class MethodMember : ValueMember
	{
		public MethodMember(MethodInfo mtif)
		{
			mif=mtif;
		}
		/// <summary>
		/// The name is padded with spaces or cut to nNameLength, then a tab is added. For example,
		/// a method taking int a and string b and returning bool shows (System.Int32 a,
		/// System.String b) Returns System.Boolean after the name column. A method with no
		/// parameters gets no parentheses.
		/// </summary>
		public override string ToString()
		{
			MethodInfo mif=(MethodInfo)this.mif;
			string s=mif.Name+new string(' ',nNameLength);
			s=s.Substring(0,nNameLength)+"\t";
			ParameterInfo[] pms=mif.GetParameters();
			
			int nParam=0;
			if(pms!=null)
				nParam=pms.Length;
			if(nParam>0)
			{
				s+="(";
				for(int i=0;i<nParam;i++)
				{
					if(i>0)
						s+=", ";
					s+=pms[i].ParameterType.ToString()+" "+pms[i].Name;
				}
				s+=")";
			}
			if(mif.ReturnType!=typeof(void))
			{
				s+=" Returns ";
				s+=mif.ReturnType.ToString();
			}
			return s;
		}
		/// <summary>
		/// True only when every parameter type, and any non-void return type, passes
		/// WrapperUtil.IsBaseType. A parameterless void method counts as supported.
		/// </summary>
		public override bool DefaultSupport()
		{
			MethodInfo mif=(MethodInfo)this.mif;
			ParameterInfo[] pms=mif.GetParameters();
			
			int nParam=0;
			if(pms!=null)
				nParam=pms.Length;
			if(nParam>0)
			{
				for(int i=0;i<nParam;i++)
				{
					if(!WrapperUtil.IsBaseType(pms[i].ParameterType))
						return false;
				}
			}
			if(mif.ReturnType!=typeof(void)
				&& !WrapperUtil.IsBaseType(mif.ReturnType))
				return false;
			return true;
		}
	}
}
