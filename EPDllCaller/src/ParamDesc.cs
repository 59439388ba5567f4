/*
 * Describes one parameter or return value of a DLL function: its name, position, ParamTypeDesc,
 * byte size, an optional MemParser for structured memory, and a Value object. The type selects the
 * C# type name for generated code, how incoming data is converted, which property descriptor and
 * default property to create, and how a result is written back into run-time variables. Size and
 * TypeDesc are linked: assigning a fixed-size type resets the size from the type, while
 * variable-size types keep a size set by hand. Custom serialization writes Value only when it is a
 * clsProperty.
 */
using System;

namespace EPDllCaller
{
	[Serializable]
	public class ParamDesc : System.Runtime.Serialization.ISerializable, ICloneable
	{
		/// <summary>
		/// Usually holds an CyvoLix.clsProperty, or a PropMem or PropHWnd; only a clsProperty is
		/// serialized.
		/// </summary>
		public object Value;
		public int Index = 0;
		public string Name = "Data1";
		public ParamTypeDesc typeDesc = new ParamTypeDesc();
		/// <summary>
		/// Byte count; for fixed types it follows ParamTypeDesc.Size(), for string, memory and
		/// pointer types it is set through Size and decides how many bytes SetToVariables copies
		/// from a returned pointer.
		/// </summary>
		public int nSize = 0;
		/// <summary>
		/// Layout parser used by MEMORY, POINTER and CALLBACK types; for CALLBACK its Name also
		/// serves as the type name, and it may be null.
		/// </summary>
		public MemParser MemoryItems = null;

		public ParamDesc()
		{
		}

		/// <summary>
		/// forReturn only changes the name; the type is VOID either way, because the parameterless
		/// ParamTypeDesc also starts as VOID.
		/// </summary>
		public ParamDesc( bool forReturn )
		{
			if( forReturn )
			{
				this.typeDesc = new ParamTypeDesc( enumParamType.VOID );
				this.Name = "Return Value";
			}
		}

		/// <summary>
		/// Returns the C# type text for this parameter: strings and memory become byte[], pointers
		/// and window handles IntPtr, and a CALLBACK takes the parser's Name, or void* when there
		/// is none. NONE and unknown types give an empty string.
		/// </summary>
		public string VarTypeName( )
		{
			switch( this.typeDesc.Type )
			{
				case enumParamType.NONE:
					return "";
				case enumParamType.VOID :
					return "void";
				case enumParamType.BOOL :
					return "bool";
				case enumParamType.CHAR :
					return "sbyte";
				case enumParamType.UCHAR :
					return "byte";
				case enumParamType.WCHAR :
					return "short";
				case enumParamType.SHORT:
					return "System.Int16";
				case enumParamType.USHORT :
					return "System.UInt16";
				case enumParamType.INT :
					return "System.Int32";
				case enumParamType.UINT :
					return "System.UInt32";
				case enumParamType.LONG :
					return "System.Int64";
				case enumParamType.ULONG :
					return "System.UInt64";
				case enumParamType.FLOAT :
					return "float";
				case enumParamType.DOUBLE :
					return "double";
				case enumParamType.STRINGA :
					return "byte[]";
				case enumParamType.STRINGW :
					return "byte[]";
				case enumParamType.MEMORY :
					return "byte[]";
				case enumParamType.POINTER :
					return "System.IntPtr";
				case enumParamType.CALLBACK :
					if( this.MemoryItems != null )
					{
						return this.MemoryItems.Name;
					}
					else
					{
						return "void*";
					}
				case enumParamType.HWND:
					return "System.IntPtr";
			}
			return "";
		}

		/// <summary>
		/// Converts a raw value to the CLR type matching the parameter through the clsProperty
		/// helpers; NONE and VOID pass the value through, and any type not listed falls back to a
		/// string.
		/// </summary>
		public object ConvertData( object v )
		{
			switch( this.typeDesc.Type )
			{
				case enumParamType.NONE:
					return v;
				case enumParamType.VOID :
					return v;
				case enumParamType.BOOL :
					return CyvoLix.clsProperty.ToBool( v );
				case enumParamType.CHAR :
					return CyvoLix.clsProperty.ToSByte( v );
				case enumParamType.UCHAR :
					return CyvoLix.clsProperty.ToByte( v );
				case enumParamType.WCHAR :
					return CyvoLix.clsProperty.ToChar( v );
				case enumParamType.SHORT:
					return CyvoLix.clsProperty.ToInt16( v );
				case enumParamType.USHORT :
					return CyvoLix.clsProperty.ToU16( v );
				case enumParamType.INT :
					return CyvoLix.clsProperty.ToInt( v );
				case enumParamType.UINT :
					return CyvoLix.clsProperty.ToU32( v );
				case enumParamType.LONG :
					return CyvoLix.clsProperty.ToLong( v );
				case enumParamType.ULONG :
					return CyvoLix.clsProperty.ToU64( v );
				case enumParamType.FLOAT :
					return CyvoLix.clsProperty.ToFloat( v );
				case enumParamType.DOUBLE :
					return CyvoLix.clsProperty.ToDouble( v );
				case enumParamType.STRINGA :
					return CyvoLix.clsProperty.ToString( v );
				case enumParamType.STRINGW :
					return CyvoLix.clsProperty.ToString( v );
				case enumParamType.MEMORY :
					return CyvoLix.clsProperty.ToBytes( v );
				case enumParamType.POINTER :
					return CyvoLix.clsProperty.ToU32( v );
				case enumParamType.CALLBACK :
					return CyvoLix.clsProperty.ToString( v );
				case enumParamType.HWND:
					return (IntPtr)CyvoLix.clsProperty.ToInt( v );
			}
			return CyvoLix.clsProperty.ToString( v );
		}

		/// <summary>
		/// Builds the property descriptor for slot i with a zero or empty default of the matching
		/// type; MEMORY and HWND use their own descriptor classes, and CALLBACK gets a read-only
		/// descriptor holding the parser Name or an empty string.
		/// </summary>
		public CyvoLix.clsPropertyDesc CreatePropertyDesc( int i )
		{
			switch( this.typeDesc.Type )
			{
				case enumParamType.BOOL:
					return new CyvoLix.clsPropBoolDesc( i, false, false );
				case enumParamType.CHAR :
					return new CyvoLix.clsPropertyDesc( i, false, (Byte)0 );
				case enumParamType.UCHAR :
					return new CyvoLix.clsPropertyDesc( i, false, (Byte)0 );
				case enumParamType.WCHAR :
					return new CyvoLix.clsPropertyDesc( i, false, '\0' );
				case enumParamType.SHORT:
					return new CyvoLix.clsPropertyDesc( i, false, (Int16)0 );
				case enumParamType.USHORT :
					return new CyvoLix.clsPropertyDesc( i, false, (UInt16)0 );
				case enumParamType.INT :
					return new CyvoLix.clsPropertyDesc( i, false, 0 );
				case enumParamType.UINT :
					return new CyvoLix.clsPropertyDesc( i, false, (UInt32)0 );
				case enumParamType.LONG :
					return new CyvoLix.clsPropertyDesc( i, false, (long)0 );
				case enumParamType.ULONG :
					return new CyvoLix.clsPropertyDesc( i, false, (UInt64)0 );
				case enumParamType.FLOAT :
					return new CyvoLix.clsPropertyDesc( i, false, (float)0 );
				case enumParamType.DOUBLE :
					return new CyvoLix.clsPropertyDesc( i, false, (double)0 );
				case enumParamType.STRINGA :
					return new CyvoLix.clsPropertyDesc( i, false, "" );
				case enumParamType.STRINGW :
					return new CyvoLix.clsPropertyDesc( i, false, "" );
				case enumParamType.MEMORY :
				{
					return new PropMemDesc( i, false, this.MemoryItems );
				}
				case enumParamType.POINTER :
					return new CyvoLix.clsPropertyDesc( i, false, "" );
				case enumParamType.CALLBACK :
                    if (this.MemoryItems != null)
                    {
                        CyvoLix.clsPropertyDesc p = new CyvoLix.clsPropertyDesc(i, false, this.MemoryItems.Name);
                        p.bReadOnly = true;
                        return p;
                    }
                    else
                    {
                        CyvoLix.clsPropertyDesc p = new CyvoLix.clsPropertyDesc(i, false, "");
                        p.bReadOnly = true;
                        return p;
                    }
				case enumParamType.HWND:
					return new PropHWndDesc( i, false, IntPtr.Zero );
			}
			return new CyvoLix.clsPropertyDesc( i, false, "" );
		}

		/// <summary>
		/// Makes sure Value holds a property object suited to the type and returns it cast to
		/// clsProperty, so the result is null when the stored object is not one. For most types an
		/// object of the expected class is kept, so repeated calls keep a stored value; POINTER,
		/// CALLBACK and unlisted types always get a new empty string property.
		/// </summary>
		public CyvoLix.clsProperty CreateProperty( )
		{
			bool Exist = false;
			switch( this.typeDesc.Type )
			{
					case enumParamType.BOOL:
						if( this.Value != null && this.Value is CyvoLix.clsProperty )
						{
							Exist = true;
						}
						if( !Exist )
						{
							this.Value = new CyvoLix.clsProperty( false );
						}
						break;
					case enumParamType.CHAR :
						if( this.Value != null && this.Value is CyvoLix.clsProperty )
						{
							Exist = true;
						}
						if( !Exist )
						{
							this.Value = new CyvoLix.clsProperty( (byte)0 );
						}
						break;
					case enumParamType.UCHAR :
						if( this.Value != null && this.Value is CyvoLix.clsProperty )
						{
							Exist = true;
						}
						if( !Exist )
						{
							this.Value = new CyvoLix.clsProperty( (byte)0 );
						}
						break;
					case enumParamType.WCHAR :
						if( this.Value != null && this.Value is CyvoLix.clsProperty )
						{
							Exist = true;
						}
						if( !Exist )
						{
							this.Value = new CyvoLix.clsProperty( (byte)0 );
						}
						break;
					case enumParamType.SHORT:
						if( this.Value != null && this.Value is CyvoLix.clsProperty )
						{
							Exist = true;
						}
						if( !Exist )
						{
							this.Value = new CyvoLix.clsProperty( (Int16)0 );
						}
						break;
					case enumParamType.USHORT :
						if( this.Value != null && this.Value is CyvoLix.clsProperty )
						{
							Exist = true;
						}
						if( !Exist )
						{
							this.Value = new CyvoLix.clsProperty( (UInt16)0 );
						}
						break;
					case enumParamType.INT :
						if( this.Value != null && this.Value is CyvoLix.clsProperty )
						{
							Exist = true;
						}
						if( !Exist )
						{
							this.Value = new CyvoLix.clsProperty( 0 );
						}
						break;
					case enumParamType.UINT :
						if( this.Value != null && this.Value is CyvoLix.clsProperty )
						{
							Exist = true;
						}
						if( !Exist )
						{
							this.Value = new CyvoLix.clsProperty( (UInt32)0 );
						}
						break;
					case enumParamType.LONG :
						if( this.Value != null && this.Value is CyvoLix.clsProperty )
						{
							Exist = true;
						}
						if( !Exist )
						{
							this.Value = new CyvoLix.clsProperty( (long)0 );
						}
						break;
					case enumParamType.ULONG :
						if( this.Value != null && this.Value is CyvoLix.clsProperty )
						{
							Exist = true;
						}
						if( !Exist )
						{
							this.Value = new CyvoLix.clsProperty( (UInt64)0 );
						}
						break;
					case enumParamType.FLOAT :
						if( this.Value != null && this.Value is CyvoLix.clsProperty )
						{
							Exist = true;
						}
						if( !Exist )
						{
							this.Value = new CyvoLix.clsProperty( (float)0 );
						}
						break;
					case enumParamType.DOUBLE :
						if( this.Value != null && this.Value is CyvoLix.clsProperty )
						{
							Exist = true;
						}
						if( !Exist )
						{
							this.Value = new CyvoLix.clsProperty( (double)0 );
						}
						break;
					case enumParamType.STRINGA :
						if( this.Value != null && this.Value is CyvoLix.clsProperty )
						{
							Exist = true;
						}
						if( !Exist )
						{
							this.Value = new CyvoLix.clsProperty( "" );
						}
						break;
					case enumParamType.STRINGW :
						if( this.Value != null && this.Value is CyvoLix.clsProperty )
						{
							Exist = true;
						}
						if( !Exist )
						{
							this.Value = new CyvoLix.clsProperty( "" );
						}
						break;
					case enumParamType.MEMORY :
						// Only a PropMem counts as existing here; any other object, even a
						// clsProperty, is replaced by a PropMem built from MemoryItems.
						if( this.Value != null && this.Value is PropMem )
						{
							Exist = true;
						}
						if( !Exist )
						{
							this.Value = new PropMem( this.MemoryItems );
						}
						break;
					case enumParamType.POINTER :
						this.Value = new CyvoLix.clsProperty( "" );
						break;
					case enumParamType.CALLBACK :
						this.Value = new CyvoLix.clsProperty( "" );
						break;
					case enumParamType.HWND:
						if( this.Value != null && this.Value is PropHWnd )
						{
							Exist = true;
						}
						if( !Exist )
						{
							this.Value = new PropHWnd( IntPtr.Zero );
						}
						break;
				default:
					this.Value = new CyvoLix.clsProperty( "" );
					break;
			}
			return this.Value as CyvoLix.clsProperty;
		}

		/// <summary>
		/// Writes a call result into the run-time variables according to the type. POINTER and
		/// MEMORY refill the parser's byte buffer, parse it and let each parsed item write itself;
		/// the string types decode bytes; other types except NONE and VOID are stored as they are.
		/// </summary>
		public unsafe void SetToVariables( string name, CyvoLix.clsPropRunData variables, object val )
		{
			if( this.typeDesc.Type == enumParamType.POINTER )
			{
				// Without a parser, or with a parser that has no items, nothing is written for a
				// POINTER result.
				if( this.MemoryItems != null )
				{
					int num = this.MemoryItems.Count;
					if( num > 0 )
					{
						//１個目要素のバイト配列に値を設定する
						if( val != null && (IntPtr)val != IntPtr.Zero )
						{
							this.MemoryItems.Mem = new sbyte[this.nSize];
								
							IntPtr ptr = (IntPtr)val;
							sbyte * Addr = (sbyte *)ptr;
							// Copies exactly nSize bytes from the returned address, so Size must
							// match the block the function hands back.
							for( int i = 0; i < this.nSize; i++)
							{
								this.MemoryItems.Mem[i] = Addr[i];
							}
							this.MemoryItems.Parse();
						}
						
						// Items are written after parsing so they carry the values just read from
						// the buffer.
						for( int i = 0; i < num; i++ )
						{
							this.MemoryItems.Items[i].SetToVariables( variables, this.MemoryItems.Items[i].Value );
						}
						return;
					}
				}
			}
			else if( this.typeDesc.Type == enumParamType.MEMORY )
			{
				if( this.MemoryItems != null )
				{
					int num = this.MemoryItems.Count;
					if( num > 0 )
					{
						//１個目要素のバイト配列に値を設定する
						if( val != null )
						{
							// A value that is not a byte array is treated as an empty block, which
							// is parsed with zero bytes.
							byte[] bts = val as byte[];
							if( bts == null )
							{
								bts = new byte[0];
							}
							this.MemoryItems.Mem = new sbyte[bts.Length];
								
							for( int i = 0; i < bts.Length; i++)
							{
								this.MemoryItems.Mem[i] = (sbyte)bts[i];
							}
							this.MemoryItems.Parse();
						}
						
						for( int i = 0; i < num; i++ )
						{
							this.MemoryItems.Items[i].SetToVariables( variables, this.MemoryItems.Items[i].Value );
						}
						return;
					}
				}
			}
			else if( this.typeDesc.Type == enumParamType.STRINGA )
			{
				if( val != null )
				{
					byte[] bts = val as byte[];
					if( bts != null )
					{
						// Decodes as ASCII and cuts at the first NUL: bytes 41 42 00 43 give "AB",
						// a leading NUL gives an empty string, and no NUL keeps the whole text.
						string s = System.Text.Encoding.ASCII.GetString( bts );
						int l = s.IndexOf( '\0' );
						if( l == 0 )
						{
							s = "";
						}
						else if( l > 0 )
						{
							s = s.Substring( 0, l );
						}
						variables.SetRunData( name, s );
					}
					else
					{
						variables.SetRunData( name, val.ToString() );
					}
				}
				else
				{
					variables.SetRunData( name, "" );
				}
			}
			else if( this.typeDesc.Type == enumParamType.STRINGW )
			{
				if( val != null )
				{
					byte[] bts = val as byte[];
					if( bts != null )
					{
						// Same trimming on UTF-16 little-endian text, where the NUL is a two-byte
						// zero character.
						string s = System.Text.Encoding.Unicode.GetString( bts );
						int l = s.IndexOf( '\0' );
						if( l == 0 )
						{
							s = "";
						}
						else if( l > 0 )
						{
							s = s.Substring( 0, l );
						}
						variables.SetRunData( name, s );
					}
					else
					{
						variables.SetRunData( name, val.ToString() );
					}
				}
				else
				{
					variables.SetRunData( name, "" );
				}
			}
			else if( this.typeDesc.Type != enumParamType.NONE
				&& this.typeDesc.Type != enumParamType.VOID )
			{
				// Scalar results are stored without conversion.
				variables.SetRunData( name, val );
			}
		}

		public void SetToVariables( CyvoLix.clsPropRunData variables, object val )
		{
			this.SetToVariables( this.Name, variables, val );
		}

		/// <summary>
		/// Writes are ignored for fixed-size types, whose size comes from the type; after TypeDesc
		/// was assigned INT, setting 10 here leaves 4.
		/// </summary>
		public int Size
		{
			get
			{
				return this.nSize;
			}
			set
			{
				if( this.typeDesc.VarSize )
				{
					this.nSize = value;
				}
			}
		}

		public ParamTypeDesc TypeDesc
		{
			get
			{
				return this.typeDesc;
			}
			set
			{
				// Assigning a fixed-size type overwrites nSize with its size; a variable-size type
				// keeps the current nSize, so a size set earlier survives a change between string,
				// memory and pointer types.
				this.typeDesc = value;
				if( !this.typeDesc.VarSize )
				{
					this.nSize = this.typeDesc.Size();
				}
			}
		}

		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue( "name", this.Name );
			info.AddValue( "type", (int)this.typeDesc.Type );
			info.AddValue( "size", this.nSize );
			info.AddValue( "pos", this.Index );
			// The parser flag is written before the parser so the constructor knows whether the
			// mem key exists.
			if( this.MemoryItems != null )
			{
				info.AddValue( "parser", true );
				info.AddValue( "mem", this.MemoryItems, typeof( MemParser ) );
			}
			else
			{
				info.AddValue( "parser", false );
			}
			// Only a value that is a clsProperty is written; anything else comes back as null
			// after deserialization.
			CyvoLix.clsProperty val = this.Value as CyvoLix.clsProperty;
			if( val != null )
			{
				info.AddValue( "bVal", true );
				info.AddValue( "val", this.Value, typeof( CyvoLix.clsProperty ) );
			}
			else
			{
				info.AddValue( "bVal", false );
			}
		}

		protected ParamDesc(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			this.Name = info.GetString( "name" );
			int type = info.GetInt32( "type" );
			// nSize is read before the TypeDesc setter runs, so fixed-size types end with the size
			// from the type and variable-size types keep the stored size.
			this.nSize = info.GetInt32( "size" );
			this.TypeDesc = new ParamTypeDesc( (enumParamType)type );
			this.Index = info.GetInt32( "pos" );
			
			if( info.GetBoolean( "parser" ) )
			{
				this.MemoryItems = (MemParser)info.GetValue( "mem", typeof( MemParser ) );
			}
			if( info.GetBoolean( "bVal" ) )
			{
				this.Value = (CyvoLix.clsProperty)info.GetValue( "val", typeof( CyvoLix.clsProperty ) );
			}
		}

		public object Clone()
		{
			ParamDesc pd = new ParamDesc();
			pd.Name = this.Name;
			pd.Index = this.Index;
			// TypeDesc is assigned before nSize is copied, so the clone ends with the source size
			// for every type.
			pd.TypeDesc = new ParamTypeDesc( this.TypeDesc.Type );
			pd.nSize = this.Size;
			if( this.MemoryItems != null )
			{
				pd.MemoryItems = (MemParser)this.MemoryItems.Clone();
			}
			if( this.Value != null )
			{
				// Values that do not implement ICloneable are not shared; the clone's Value stays
				// null.
				ICloneable c = this.Value as ICloneable;
				if( null != c )
				{
					pd.Value = c.Clone();
				}
			}
			return pd;
		}
	}
}
