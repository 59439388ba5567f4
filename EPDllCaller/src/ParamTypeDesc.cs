/*
 * Wraps one enumParamType value and maps it to what other code needs: a long description and a
 * short keyword for display, the text of a C# default literal, the byte size, and flags for
 * whether the size is set by hand and whether a MemParser is needed. Every mapping is a switch
 * over the same enum. An enum member without a case falls through to an empty string, or -1 for
 * the size.
 */
using System;

namespace EPDllCaller
{
	public class ParamTypeDesc
	{
		/// <summary>
		/// Defaults to VOID; the public members only read it, so the type stays as constructed.
		/// </summary>
		protected enumParamType paramType = enumParamType.VOID;

		public ParamTypeDesc()
		{
		}

		public ParamTypeDesc( enumParamType typec )
		{
			this.paramType = typec;
		}

		/// <summary>
		/// Human-readable description with sizes spelled out; NONE and unknown values give an empty
		/// string.
		/// </summary>
		public override string ToString()
		{
			switch( this.paramType )
			{
				case enumParamType.NONE:
					return "";
				case enumParamType.VOID :
					return "void (no return value)";
				case enumParamType.BOOL :
					return "boolean";
				case enumParamType.CHAR :
					return "character (1 byte)";
				case enumParamType.UCHAR :
					return "unsigned character (1 byte)";
				case enumParamType.WCHAR :
					return "Unicode character (2 byte)";
				case enumParamType.SHORT:
					return "short integer (2 bytes)";
				case enumParamType.USHORT :
					return "unsigned short integer (2 bytes)";
				case enumParamType.INT :
					return "integer (4 bytes)";
				case enumParamType.UINT :
					return "unsigned integer (4 bytes)";
				case enumParamType.LONG :
					return "long integer (8 bytes)";
				case enumParamType.ULONG :
					return "unsigned long integer (8 bytes)";
				case enumParamType.FLOAT :
					return "single precision decimal";
				case enumParamType.DOUBLE :
					return "double precision decimal";
				case enumParamType.STRINGA :
					return "string (ANSI)";
				case enumParamType.STRINGW :
					return "string (Unicode)";
				case enumParamType.MEMORY :
					return "memory block";
				case enumParamType.POINTER :
					return "pointer to a memory block allocated by the DLL function";
				case enumParamType.CALLBACK :
					return "callback function";
				case enumParamType.HWND:
					return "window handle";
			}
			return "";
		}

		/// <summary>
		/// Compact one-word label per type, covering the same cases as ToString.
		/// </summary>
		public string ToShortString()
		{
			switch( this.paramType )
			{
				case enumParamType.NONE:
					return "";
				case enumParamType.VOID :
					return "void";
				case enumParamType.BOOL :
					return "boolean";
				case enumParamType.CHAR :
					return "ansi-char";
				case enumParamType.UCHAR :
					return "ansi-u-char";
				case enumParamType.WCHAR :
					return "unicode-char";
				case enumParamType.SHORT:
					return "short";
				case enumParamType.USHORT :
					return "u-short";
				case enumParamType.INT :
					return "integer";
				case enumParamType.UINT :
					return "u-integer";
				case enumParamType.LONG :
					return "long";
				case enumParamType.ULONG :
					return "u-long";
				case enumParamType.FLOAT :
					return "decimal";
				case enumParamType.DOUBLE :
					return "double-decimal";
				case enumParamType.STRINGA :
					return "ansi-text";
				case enumParamType.STRINGW :
					return "unicode-text";
				case enumParamType.MEMORY :
					return "memory";
				case enumParamType.POINTER :
					return "pointer";
				case enumParamType.CALLBACK :
					return "callback";
				case enumParamType.HWND:
					return "windowHandle";
			}
			return "";
		}

		/// <summary>
		/// Returns source text for a default value, such as '\0' for character types and
		/// System.IntPtr.Zero for window handles; VOID and NONE give an empty string, and MEMORY,
		/// POINTER and CALLBACK give null.
		/// </summary>
		public string DefaultString()
		{
			switch( this.paramType )
			{
				case enumParamType.NONE:
					return "";
				case enumParamType.VOID :
					return "";
				case enumParamType.BOOL :
					return "false";
				case enumParamType.CHAR :
					return "'\\0'";
				case enumParamType.UCHAR :
					return "'\\0'";
				case enumParamType.WCHAR :
					return "'\\0'";
				case enumParamType.SHORT:
					return "0";
				case enumParamType.USHORT:
					return "0";
				case enumParamType.INT :
					return "0";
				case enumParamType.UINT :
					return "0";
				case enumParamType.LONG :
					return "0";
				case enumParamType.ULONG :
					return "0";
				case enumParamType.FLOAT :
					return "0";
				case enumParamType.DOUBLE :
					return "0";
				case enumParamType.STRINGA :
					return "\"\"";
				case enumParamType.STRINGW :
					return "\"\"";
				case enumParamType.MEMORY :
					return "null";
				case enumParamType.POINTER :
					return "null";
				case enumParamType.CALLBACK :
					return "null";
				case enumParamType.HWND:
					return "System.IntPtr.Zero";
			}
			return "";
		}

		/// <summary>
		/// True for the two string types, POINTER and MEMORY; ParamDesc then keeps a size set by
		/// hand instead of the one from Size().
		/// </summary>
		public bool VarSize
		{
			get
			{
				return this.paramType == enumParamType.STRINGA
					|| this.paramType == enumParamType.STRINGW
					|| this.paramType == enumParamType.POINTER
					|| this.paramType == enumParamType.MEMORY
					;
			}
		}

		/// <summary>
		/// Marks the types whose ParamDesc carries a MemParser; CALLBACK needs one but is not
		/// variable-size.
		/// </summary>
		public bool NeedParser
		{
			get
			{
				return this.paramType == enumParamType.POINTER
					|| this.paramType == enumParamType.MEMORY
					|| this.paramType == enumParamType.CALLBACK;
			}
		}

		public enumParamType Type
		{
			get
			{
				return paramType;
			}
		}

		/// <summary>
		/// サイズを取得する
		/// </summary>
		public int Size()
		{
			// Byte counts per type: 1 for bool and 8-bit chars, 2 for 16-bit types, 4 for int,
			// uint and float, 8 for the 64-bit integers and double, and 4 for strings, memory,
			// pointers, callbacks and handles. NONE and unknown values give -1, VOID gives 0.
			switch( this.paramType )
			{
				case enumParamType.NONE:
					return -1;
				case enumParamType.VOID :
					return 0;
				case enumParamType.BOOL :
					return 1;
				case enumParamType.CHAR :
					return 1;
				case enumParamType.UCHAR :
					return 1;
				case enumParamType.WCHAR :
					return 2;
				case enumParamType.SHORT:
					return 2;
				case enumParamType.USHORT :
					return 2;
				case enumParamType.INT :
					return 4;
				case enumParamType.UINT :
					return 4;
				case enumParamType.LONG :
					return 8;
				case enumParamType.ULONG :
					return 8;
				case enumParamType.FLOAT :
					return 4;
				case enumParamType.DOUBLE :
					return 8;
				case enumParamType.STRINGA :
					return 4;
				case enumParamType.STRINGW :
					return 4;
				case enumParamType.MEMORY :
					return 4;
				case enumParamType.POINTER :
					return 4;
				case enumParamType.CALLBACK :
					return 4;
				case enumParamType.HWND:
					return 4;
			}
			return -1;
		}
	}
}
