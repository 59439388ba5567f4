/*
 * Holds C# or VB.NET source with its assembly references, compiles it in memory, and exposes the
 * first public class it finds through a DotNetType. Properties, events, methods and instance
 * creation all go through that one dotnet object. Until a Compile sets it, the forwarding members
 * return null or zero, or do nothing. Serialization and Clone keep only the source, language and
 * references, so a deserialized or cloned object must be compiled again.
 */
using System;
using System.Text;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.Reflection;

using CyvoLix;

namespace EPUserFunction
{
    [Serializable]
	public class SourceCode : ISerializable, ICloneable
    {
        /// <summary>
        /// Files whose values are added as assembly references at compile time; null means none.
        /// </summary>
        public clsFileList ReferencedFiles = null;
        /// <summary>
        /// Extra assembly names for the compiler; empty entries are skipped, and null means none.
        /// </summary>
        public string[] References = null;
        public string code = "";
        public enumLang lang = enumLang.CSharp;
        /// <summary>
        /// Message from the last failed Compile; each Compile clears it at the start.
        /// </summary>
        protected string err = "";
        protected CompilerResults cr = null;
        /// <summary>
        /// Wrapper over the compiled class; null until a Compile finds a public class, and every
        /// forwarding member checks it.
        /// </summary>
        protected DotNetType dotnet = null;
		public SourceCode()
		{
		}

        /// <summary>
        /// RefCount and RefFileCount report 0 for a null list, so loops can use them without a null
        /// check.
        /// </summary>
        public int RefCount { get { if (References == null) return 0; return References.Length; } }
        public string ErrorMessage { get { return err; } }
        public int RefFileCount { get { if (ReferencedFiles == null) return 0; return ReferencedFiles.Count; } }

        public override string ToString()
        {
            // Any value other than CSharp or VB, such as an out-of-range integer restored by
            // deserialization, gives an empty string.
            if (lang == enumLang.CSharp) return "C# code";
            if (lang == enumLang.VB) return "VB.NET code";
            return "";
        }

        /***************** Dot Net functions ******************/

        public void SetProperty(string name, object v)
        {
            if (dotnet != null) dotnet.SetProperty(name, v);
        }
        public object GetProperty(string name)
        {
            if (dotnet != null) return dotnet.GetProperty(name);
            return null;
        }
        public void AddEvent(string name, object v)
        {
            if (dotnet != null) dotnet.AddEvent(name, v);
        }
        public void DelEvent(string name, object v)
        {
            if (dotnet != null) dotnet.DelEvent(name, v);
        }
        public void Invoke(int idx, object[] ps)
        {
            if (dotnet != null) dotnet.Invoke(idx, ps);
        }
        public object CreateInstance()
        {
            if (dotnet != null) return dotnet.CreateInstance();
            return null;
        }
        public clsPropertyDesc CreatePropertyDesc(int nBaseIndex,int idx)
        {
            if (dotnet != null) return dotnet.CreatePropertyDesc(nBaseIndex,idx);
            return null;
        }
        public clsMethod CreateMethod(int nBaseIndex,int idx)
        {
            if (dotnet != null) return dotnet.CreateMethod(nBaseIndex,idx);
            return null;
        }
        //------------------------------------------
        public int PropertyCount { get { if (dotnet == null) return 0; return dotnet.PropertyCount; } }
        /// <summary>
        /// Index-based access to the compiled class's members; when nothing is compiled, the counts
        /// are 0 and the lookups return null.
        /// </summary>
        public PropertyInfo PropRec(int idx) { if (dotnet == null) return null; return dotnet.PropRec(idx); }
        public int EventCount { get { if (dotnet == null) return 0; return dotnet.EventCount; } }
        public EventInfo EventRec(int idx) { if (dotnet == null) return null; return dotnet.EventRec(idx); }
        public int MethodCount { get { if (dotnet == null) return 0; return dotnet.MethodCount; } }
        public MethodInfo MethodRec(int idx) { if (dotnet == null) return null; return dotnet.MethodRec(idx); }
        
        /********************************/
        public bool Compile()
        {
            // Errors are turned into exceptions and caught at the end, so Compile does not throw:
            // it returns false and leaves the message in ErrorMessage.
            bool bRet = false;
            err = "";
            try
            {
                ICodeCompiler comp=null;
                // Any lang other than CSharp is compiled with the VB.NET provider.
                if (lang == enumLang.CSharp)
                {
                    comp = (new Microsoft.CSharp.CSharpCodeProvider()).CreateCompiler();
                }
                else
                {
                    comp = (new Microsoft.VisualBasic.VBCodeProvider()).CreateCompiler();
                }

                CompilerParameters cp = new CompilerParameters();
                cp.GenerateExecutable = false;
                // The assembly is built in memory rather than as an executable and is read back
                // through cr.CompiledAssembly.
                cp.GenerateInMemory = true;
                cp.CompilerOptions += " /unsafe";
                cp.IncludeDebugInformation = true;                

                // Referenced file entries whose value converts to an empty string are skipped; the
                // rest are added before the References strings.
                if (ReferencedFiles != null)
                {
                    string s;
                    for(int i=0;i<ReferencedFiles.Count;i++)
                    {
                        ReferencedFiles[i].bForDLL = true;
                        s = clsProperty.ToString( ReferencedFiles[i].getCoreValue() );
                        if (s.Length > 0)
                        {
                            cp.ReferencedAssemblies.Add(s);
                        }
                    }
                }
                for (int i = 0; i < RefCount; i++)
                {
                    if (References[i].Length > 0)
                    {
                        cp.ReferencedAssemblies.Add(References[i]);
                    }
                }
                cr = comp.CompileAssemblyFromSource(cp, code);
                // All compiler errors are joined into one message: with errors "A" and "B",
                // ErrorMessage becomes "Error Compiling code: Error Compiling Expression:
                // A\r\nB\r\n".
                if (cr.Errors.HasErrors)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("Error Compiling Expression: ");
                    foreach (CompilerError ce in cr.Errors)
                    {
                        sb.AppendFormat("{0}\r\n", ce.ErrorText);
                    }
                    throw new Exception("Error Compiling code: " + sb.ToString());
                }
                else
                {
                    // Load the assembly and get the info.
                    int idx = -1;
                    try
                    {
                        Assembly asb = cr.CompiledAssembly;

                        // Only top-level public classes pass the test below, because nested public
                        // types report IsPublic as false; the first match in the exported list is
                        // used and the rest are ignored.
                        Type[] tps = asb.GetExportedTypes();
                        if (tps != null)
                        {
                            for (int i = 0; i < tps.Length; i++)
                            {
                                if (tps[i].IsPublic && tps[i].IsClass)
                                {
                                    idx = i;
                                    break;
                                }
                            }
                        }
                        // When no public class is exported, dotnet keeps its previous value and
                        // Compile still returns true.
                        if (idx >= 0)
                        {
                            dotnet = new DotNetType(asb, tps[idx]);
                            dotnet.LoadInfo();
                        }
                        bRet = true;
                    }
                    catch (Exception x)
                    {
                        throw new Exception("Error Compiling code: " + x.Message);
                    }
                }
            }
            catch(Exception ex)
            {
                err = ex.Message;
            }
            return bRet;
        }
        /**************** Serializable support *****************/
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the serialization constructor: hasFiles, files, refCount, ref0
            // to refN-1, code, and lang as an int.
            int i;
            if (ReferencedFiles == null)
            {
                info.AddValue("hasFiles", false);
            }
            else
            {
                for (i = 0; i < ReferencedFiles.Count; i++) ReferencedFiles[i].bForDLL = true;
                info.AddValue("hasFiles", true);
                info.AddValue("files", ReferencedFiles, typeof(clsFileList));
            }

            //----
            int nCnt = RefCount;
            info.AddValue("refCount", nCnt);
            for (i = 0; i < nCnt; i++) info.AddValue("ref" + i.ToString(), References[i]);
            //----
            info.AddValue("code", code);
            info.AddValue("lang", (int)lang);
        }
        protected SourceCode(SerializationInfo info, StreamingContext context)
        {
            int i;
            // The files entry is read only when hasFiles is true; References stays null when
            // refCount is 0, as in a freshly built object.
            if (info.GetBoolean("hasFiles"))
            {
                ReferencedFiles = (clsFileList)info.GetValue("files", typeof(clsFileList));
            }

            //----
            int nCnt = info.GetInt32("refCount");
            if (nCnt > 0)
            {
                References = new string[nCnt];
                for (i = 0; i < nCnt; i++) References[i] = info.GetString("ref" + i.ToString());
            }
            //----
            code = info.GetString("code");
            nCnt = info.GetInt32("lang");
            lang = (enumLang)nCnt;
        }

        /// <summary>
        /// Copies the source, language and references, cloning the file list and building a new
        /// References array; compiler results, dotnet and the error text are not copied, so the
        /// clone starts uncompiled.
        /// </summary>
        public object Clone()
        {
            SourceCode sObj = new SourceCode();
            sObj.code = code;
            sObj.lang = lang;
            if (ReferencedFiles != null)
            {
                sObj.ReferencedFiles = (clsFileList)(ReferencedFiles.Clone());
            }
            int nCnt = RefCount;
            if (nCnt > 0)
            {
                sObj.References = new string[nCnt];
                for (int i = 0; i < nCnt; i++) sObj.References[i] = References[i];
            }
            return sObj;
        }
    }
}
