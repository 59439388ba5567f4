/*
 * Divides y by div, returning 0 for a zero divisor or any exception, and rescales tiny nonzero
 * divisors before dividing.
 */
using System;

namespace CyvoLix
{
	public class clsEPMath
	{
		public clsEPMath()
		{
		}

		public static double SafeDiv(Double y, Double div)
		{
			try 
			{
				if (div == 0)
					return 0;
				else if (Math.Abs(div) > 0.00000001)
					return y / div;
				else 
				{
					// Scales both operands by 100, at most eight times, until the divisor's
					// magnitude exceeds 1e-8; their ratio stays the same.
					for (int i=0; (Math.Abs(div) <= 0.00000001) && (i < 8) ; i++)
					{
						div = div * 100;
						y = y * 100;
					}
					return y / div;
				}
			}
			catch {}
			return 0;
		}
	}
}
