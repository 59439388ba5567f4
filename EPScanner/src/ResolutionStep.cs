/*
 * Holds a step flag and an optional list of step values, which ScannerCapability uses for
 * resolution, brightness and contrast. It can deep-copy itself, and it serializes as a count
 * followed by one entry per value.
 */
using System;
using System.Data;
using System.Runtime.Serialization;

namespace EPScanner
{
	/// <summary>
	/// Summary description for ResolutionStep.
	/// </summary>
	[Serializable()]
	public class ResolutionStep:ICloneable, System.Runtime.Serialization.ISerializable
	{
		public bool Step=false;
		public long[] StepValues=null;

		public ResolutionStep()
		{
		}

		/// <summary>
		/// Copies the array element by element so the clone never shares it; a null array stays
		/// null.
		/// </summary>
		public Object Clone()
		{
			ResolutionStep r = new ResolutionStep();
			r.Step = this.Step;
			if (this.StepValues != null)
			{
				r.StepValues = new long[this.StepValues.Length];
				for (int i=0;i<this.StepValues.Length;i++)
				{
					r.StepValues[i] = this.StepValues[i];
				}
			}
			return r;
		}

		/// <summary>
		/// Example: {150, 300} is written as n=2, v0=150, v1=300; a null array is written as n=0.
		/// </summary>
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("step", Step);
			if (StepValues == null) info.AddValue("n",0);
			else
			{
				info.AddValue("n",StepValues.Length);
				for (int i=0;i<StepValues.Length;i++)
				{
					info.AddValue("v"+i.ToString(), StepValues[i]);
				}
			}
		}

		protected ResolutionStep(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			Step = info.GetBoolean("step");
			int n = info.GetInt32("n");
			// With n=0, StepValues stays null, so an empty array comes back as null.
			if (n>0)
			{
				StepValues = new long[n];
				for (int i=0;i<n;i++)
				{
					StepValues[i]=info.GetInt32("v"+i.ToString());
				}
			}
		}
	}
}
