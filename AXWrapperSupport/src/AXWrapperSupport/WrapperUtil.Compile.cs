using System;
using System.IO;


namespace AXWrapperSupport
{
    /// <summary>
    ///@class WrapperUtil
    ///Provide basic Compile function.
    /// </summary>
    public partial class WrapperUtil
    {
        /// <summary>
        /// Used To:
        /// Compiles a source file into a DLL.
        /// 
        /// 
        /// </summary>
        /// <param name="sFile"></param> Source File.
        /// <param name="sFileDLL"></param> Target DLL name.
        /// <param name="sLink"></param> The path pointed to the dll.
        /// <param name="importDLLs"></param> The DLLs need be imported.
        /// <param name="debug"></param> Debug flag.
        /// <param name="sMsg"></param> Display the result.
        /// <returns>True if the compilation succeeded.</returns>
        public static bool Compile(
            string      sFile,
            string      sFileDLL,
            string      sLink,
            string[]    importDLLs,
            bool        debug,
            out string  sMsg
        )
        {
            // This stays false unless the compiler reports no errors.
            bool ret = false;
            sMsg = "";

            try
            {
                int iSize = 0;
                // A null importDLLs is treated as no extra libraries, so only the five fixed
                // references are used.
                if( importDLLs != null )
                {
                    iSize = importDLLs.Length;
                }

                string[] sCodes = new string[1];
                string[] sNames = new string[1];
                // Five fixed references come first and the extra libraries follow from index 5.
                // For example, two import DLLs give seven entries, with the extras at 5 and 6.
                string[] refs   = new string[iSize + 5];

                StreamReader sr = new StreamReader( sFile );
                sCodes[0] = sr.ReadToEnd();
                sr.Close();

                sNames[0] = sFile;

                
                refs[0] = "System.dll";
                refs[1] = "System.Windows.Forms.dll";
                refs[2] = "System.Drawing.dll";
                refs[3] = Path.Combine( sLink, "WrapperSupport.dll" );
                refs[4] = Path.Combine( sLink, "CyvoLix.dll" );

                for ( int i = 0; i < iSize; ++i )
                {
                    refs[i + 5] = importDLLs[i];
                }

                
                try
                {
                    // CodeDom's C# compiler (mcs under Mono): Mono's Microsoft.CSharp.Compiler
                    // (cscompmgd) hands the debug flag to mcs as /debug:False and reports none of its errors.
                    System.CodeDom.Compiler.CompilerParameters props = new System.CodeDom.Compiler.CompilerParameters( refs, sFileDLL, debug );
                    props.GenerateExecutable = false;

                    System.CodeDom.Compiler.CompilerErrorCollection errs = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource( props, sCodes ).Errors;

                    if( errs != null )
                    {
                        string ss = "";
                        if( !errs.HasErrors )
                        {
                            ss = "OK";
                            ret = true;
                        }
                        else
                        {
                            ss = "Failed. ";
                            // Each error is written on its own line with its message, source file
                            // and line number.
                            for( int i = 0; i < errs.Count; ++i )
                            {
                                if( !errs[i].IsWarning )
                                    ss = ss + errs[i].ErrorText 
                                        + " " + errs[i].FileName 
                                        + " line:" + errs[i].Line + "\r\n";
                            }
                        }
                        sMsg = ss;
                    }
                    else
                    {
                        sMsg = "OK";
                        ret = true;
                    }
                }
                catch( Exception ex )
                {
                    sMsg = ex.Message;
                }
            }
            catch( Exception ex )
            {
                sMsg = ex.Message;
            }
            return ret;
        }

    }
}
