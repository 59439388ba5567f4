/*
 * Holds an array of FunctionPrototype entries that share a DLL path and a delegate flag, and runs
 * the per-entry work over them. SetDLLPath pushes the path into each entry, and CreateVariables
 * and Compile walk the entries in index order. Compile picks each entry's Compile or
 * CompileDelegate2 output by IsDelegate. A null array counts as empty, so every loop runs zero
 * times. Custom serialization and Clone rebuild the array entry by entry.
 */
using System;

namespace EPDllCaller
{
	[Serializable]
	public class FunctionPrototypeCollection : System.Runtime.Serialization.ISerializable, ICloneable
	{
		public string DLLPath = "";
		public bool IsDelegate = false;
		private FunctionPrototype[] prototypes = null;

		public FunctionPrototypeCollection()
		{
		}

		public void SetDLLPath( string sPath )
		{
			this.DLLPath = sPath;
			// A null array means no entries yet; an array set later through Collections does not
			// receive this path.
			if( this.prototypes != null )
			{
				for( int i = 0; i < this.prototypes.Length; i++ )
				{
					this.prototypes[i].DLLPath = sPath;
				}
			}
		}

		public int Count
		{
			get
			{
				if( prototypes == null )
				{
					return 0;
				}
				return prototypes.Length;
			}
		}

		public FunctionPrototype this[int Index]
		{
			get
			{
				// Out-of-range indexes, including any index while the array is null, give null
				// instead of throwing.
				if( Index >= 0 && Index < Count )
				{
					return prototypes[Index];
				}
				return null;
			}
		}

		public void CreateVariables( CyvoLix.clsPropRunData variables )
		{
			int num = Count;
			for( int i = 0; i < num; i++ )
			{
				FunctionPrototype func = this[i];
				if( func != null )
				{
					func.CreateVariables( variables );
				}
			}
		}

		public override string ToString()
		{
			return "Functions declared: " + Count;
		}

		public FunctionPrototype[] Collections
		{
			get
			{
				return prototypes;
			}
			set
			{
				prototypes = value;
			}
		}

		public string Compile( )
		{
			System.Text.StringBuilder sbCode = new System.Text.StringBuilder();
			this.Compile( sbCode );
			return sbCode.ToString();
		}

		public void Compile( System.Text.StringBuilder code )
		{
			int num = Count;
			for( int i = 0; i < num; i++ )
			{
				// All entries are emitted the same way within one call, each appending to the
				// shared builder in index order.
				if( IsDelegate )
				{
					prototypes[i].CompileDelegate2(code);
				}
				else
				{
					prototypes[i].Compile(code);
				}
			}
		}

		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
		{
			int num = this.Count;
			info.AddValue( "count", num );
			info.AddValue( "delegate", IsDelegate );
			for( int i = 0; i < num; i++ )
			{
				// Entries are stored under keys f0, f1 and so on, with count written first so the
				// constructor knows how many keys to read back.
				info.AddValue( "f" + i.ToString(), this.prototypes[i], typeof( FunctionPrototype ) );
			}
		}

		protected FunctionPrototypeCollection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			int num = info.GetInt32( "count" );
			IsDelegate = info.GetBoolean( "delegate" );
			// A count of zero leaves the array null, the same state as a collection that was never
			// filled.
			if( num > 0 )
			{
				this.prototypes = new FunctionPrototype[num];
				for( int i = 0; i < num; i++ )
				{
					this.prototypes[i] = (FunctionPrototype)info.GetValue( "f" + i.ToString(), typeof( FunctionPrototype ) );
				}
			}
		}

		public object Clone()
		{
			FunctionPrototypeCollection fpc = new FunctionPrototypeCollection();
			int n = this.Count;
			if( n > 0 )
			{
				FunctionPrototype[] ds = new FunctionPrototype[n];
				for( int i = 0; i < n; i++)
				{
					ds[i] = (FunctionPrototype)this.prototypes[i].Clone();
				}
				fpc.Collections = ds;
			}
			fpc.IsDelegate = this.IsDelegate;
			return fpc;
		}
	}
}
