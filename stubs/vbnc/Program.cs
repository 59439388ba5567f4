// Stand-in for vbnc, the Visual Basic compiler program Mono's VBCodeProvider starts (Debian has no
// mono-vbnc). It takes the provider's command line (/target, /out, /r, /lib, /debug, the source files
// after "--"), compiles with the Roslyn Visual Basic compiler (Microsoft.CodeAnalysis.VisualBasic) against
// the framework of the Mono it runs on, writes the assembly, and prints each message in vbnc's form,
// "file (line,column) : Error BCnnnnn: text", which the provider reads into CompilerErrors. Options the
// Visual Basic compiler does not have (such as /unsafe) give a warning and are ignored. Exit code 0 when
// the assembly was written, else 1.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Emit;
using Microsoft.CodeAnalysis.VisualBasic;

static class Program
{
	static int Main(string[] args)
	{
		string sdk = RuntimeEnvironment.GetRuntimeDirectory();
		VisualBasicCommandLineArguments a = VisualBasicCommandLineParser.Default.Parse(
			args.Where(s => s != "--"), Environment.CurrentDirectory, sdk);
		List<Diagnostic> diags = new List<Diagnostic>(a.Errors);
		bool ok = false;
		if (!diags.Any(d => d.Severity == DiagnosticSeverity.Error))
		{
			List<SyntaxTree> trees = new List<SyntaxTree>();
			foreach (CommandLineSourceFile f in a.SourceFiles)
				trees.Add(VisualBasicSyntaxTree.ParseText(File.ReadAllText(f.Path), a.ParseOptions, f.Path));
			List<MetadataReference> refs = new List<MetadataReference>(
				a.ResolveMetadataReferences(new Resolver(a.ReferencePaths.Add(sdk), a.BaseDirectory)));
			string name = a.CompilationName ?? Path.GetFileNameWithoutExtension(a.OutputFileName);
			VisualBasicCompilation comp = VisualBasicCompilation.Create(name, trees, refs, a.CompilationOptions);
			string output = Path.Combine(a.OutputDirectory, a.OutputFileName ?? name + ".dll");
			EmitResult r;
			using (FileStream s = File.Create(output))
				r = comp.Emit(s);
			diags.AddRange(r.Diagnostics);
			ok = r.Success;
			if (!ok)
				File.Delete(output);
		}
		foreach (Diagnostic d in diags)
		{
			if (d.Severity != DiagnosticSeverity.Error && d.Severity != DiagnosticSeverity.Warning)
				continue;
			string where = "";
			if (d.Location.IsInSource)
			{
				FileLinePositionSpan p = d.Location.GetLineSpan();
				where = p.Path + " (" + (p.StartLinePosition.Line + 1) + "," + (p.StartLinePosition.Character + 1) + ") ";
			}
			Console.WriteLine(where + ": " + (d.Severity == DiagnosticSeverity.Error ? "Error " : "Warning ") + d.Id + ": " + d.GetMessage());
		}
		return ok ? 0 : 1;
	}

	/// <summary>
	/// Finds a referenced assembly as given (a path), else in the /lib folders, the framework
	/// folder and the base folder.
	/// </summary>
	class Resolver : MetadataReferenceResolver
	{
		readonly ImmutableArray<string> paths;
		readonly string baseDir;

		public Resolver(ImmutableArray<string> paths, string baseDir)
		{
			this.paths = paths;
			this.baseDir = baseDir;
		}
		public override ImmutableArray<PortableExecutableReference> ResolveReference(string reference, string baseFilePath, MetadataReferenceProperties properties)
		{
			foreach (string dir in new[] { baseDir }.Concat(paths))
			{
				string f = Path.IsPathRooted(reference) ? reference : Path.Combine(dir ?? "", reference);
				if (File.Exists(f))
					return ImmutableArray.Create(MetadataReference.CreateFromFile(f, properties));
			}
			return ImmutableArray<PortableExecutableReference>.Empty;
		}
		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}
		public override int GetHashCode()
		{
			return 0;
		}
	}
}
