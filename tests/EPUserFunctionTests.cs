/*
 * Compiles user source in C# or VB for a user function on a design page, and checks that the
 * compiled class's public properties, methods and events become the performer's own. Tests set the
 * code through property 1 with a SourceCode. They then look members up by name, because the user's
 * members come after the performer's built-in entries. The constructor puts the bin/vbnc folder at
 * the front of PATH, so VB compilation finds its compiler there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CyvoLix;
using EPUserFunction;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The user function performer on a page of the EP program compiling the user's class with the
	/// framework's CodeDOM providers (C# through mcs, VB through the vbnc stand-in in bin/vbnc, put
	/// on PATH here).
	/// </summary>
	public class EPUserFunctionTests : ProgramTest
	{
		readonly EPForm page;

		/// <summary>
		/// Add raises Reached once n reaches 10. This C# class has the static Made and AddTimes,
		/// which the VB class lacks; that gives 5 properties against 4 and 4 methods against 3.
		/// </summary>
		const string CSharp = @"using System;
public class Counter
{
	public static int Made { get { return made; } }
	static int made;
	int n;
	public Counter() { made++; }
	public int Amount { get; set; }
	public int Value { get { return n; } set { n = value; } }
	public event EventHandler Reached;
	public void Add() { n += Amount; if (n >= 10 && Reached != null) Reached(this, EventArgs.Empty); }
	public void AddTimes(int k) { for (int i = 0; i < k; i++) Add(); }
}";
		const string VB = @"Imports System
Public Class Counter
	Private n As Integer
	Public Property Amount As Integer
	Public Property Value As Integer
		Get
			Return n
		End Get
		Set(v As Integer)
			n = v
		End Set
	End Property
	Public Event Reached As EventHandler
	Public Sub Add()
		n += Amount
		If n >= 10 Then RaiseEvent Reached(Me, EventArgs.Empty)
	End Sub
End Class";

		public EPUserFunctionTests()
			: base(typeof(UserFunction))
		{
			page = NewPage();
			string vbnc = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vbnc");
			string path = Environment.GetEnvironmentVariable("PATH");
			// xUnit builds a new instance for each test while PATH is process-wide, so the prefix
			// is added only if it is not already there.
			if (!path.StartsWith(vbnc))
				Environment.SetEnvironmentVariable("PATH", vbnc + ":" + path);
		}
		/// <summary>
		/// A user function put on the page being designed, its Code set as the property window does.
		/// </summary>
		static UserFunction Make(string source, enumLang lang, params string[] references)
		{
			UserFunction u = (UserFunction)Put(typeof(UserFunction));
			SourceCode sc = new SourceCode();
			sc.code = source;
			sc.lang = lang;
			// An empty reference list is passed as null, not as an empty array.
			sc.References = references.Length > 0 ? references : null;
			// Property 1 takes the SourceCode, and setting it compiles the code at once.
			u.setProperty(1, null, sc);
			return u;
		}
		/// <summary>
		/// The status bar emptied, so that only an error told from then on shows in it.
		/// </summary>
		void ClearStatus()
		{
			Child<StatusBar>(f).Text = "";
		}
		static int Index(UserFunction u, string name)
		{
			// Returns -1 when the name is absent, which fails the callers' index checks.
			for (int i = 0; i < u.Count; i++)
				if (u.GetPropertyName(i) == name)
					return i;
			return -1;
		}
		static int Method(UserFunction u, string name)
		{
			for (int i = 0; i < u.getMethodCount(); i++)
				if (u.getMethod(i).MethodName == name)
					return i;
			return -1;
		}

		[Theory]
		[InlineData(enumLang.CSharp)]
		[InlineData(enumLang.VB)]
		public void CodeCompilesIntoPropertiesMethodsAndEvents(enumLang lang)
		{
			UserFunction u = Make(lang == enumLang.CSharp ? CSharp : VB, lang);
			Assert.Equal("", Status);
			Assert.Equal(lang == enumLang.CSharp ? 5 : 4, u.Count);
			// Both indices are at least 2, since two built-in entries come before the user's
			// members.
			Assert.True(Index(u, "Amount") >= 2 && Index(u, "Value") >= 2);
			Assert.Equal(lang == enumLang.CSharp ? 4 : 3, u.getMethodCount());
			Assert.True(Method(u, "Add") >= 2);
			Assert.Equal(1, u.getEventCount());
			// The user's first event gets ID 100.
			Assert.Equal("Reached", u.getEventNameByID(100));
		}

		[Fact]
		public void MethodsRunOnTheOneInstanceWhosePropertiesAreSetAndRead()
		{
			UserFunction designed = Make(CSharp, enumLang.CSharp);
			int amount = Index(designed, "Amount"), value = Index(designed, "Value");
			designed.setProperty(amount, null, 3);
			// RunPage builds the running page, and FindComponentByID returns its copy of the
			// designed performer, which still carries Amount = 3.
			UserFunction u = (UserFunction)f.RunPage(((Iepid)page).ID).FindComponentByID(designed.ID);
			List<int> fired = new List<int>();
			u.getEventByID(100).getBaseEvent().Plug(delegate (object s, EPSTDEventArgs e) { fired.Add(100); });
			// AddTimes(2) with Amount 3 gives 0 + 3 + 3 = 6.
			ValroRelTests.Run(u, Method(u, "AddTimes"), 2);
			Assert.Equal(6, u.getProperty(value, null));

			clsAction set = new clsAction();
			set.nMethodID = 0;
			clsPropPerformerProp target = new clsPropPerformerProp();
			((clsPerformerProp)target.getValue()).PropertyID = value;
			// Method 0 with a performer-property target sets Value to 8. The following Add gives 8
			// + 3 = 11 ≥ 10, so Reached fires exactly once.
			set.methodParams = new clsProperty[] { target, new clsProperty(8) };
			u.DO(set, null, null);
			ValroRelTests.Run(u, Method(u, "Add"));
			Assert.Equal(11, u.getProperty(value, null));
			Assert.Equal(new List<int> { 100 }, fired);
			Assert.Equal(1, u.getProperty(Index(u, "Made"), null));
			Assert.Equal("", Status);
		}

		[Fact]
		public void ACompileErrorIsReportedAndTheReferencesAreCompiledAgainst()
		{
			const string xml = "public class X { public string Root { get { return new System.Xml.XmlDocument().Name; } } }";
			// Without a reference to System.Xml the compile fails and Status names the assembly.
			// Only built-in properties remain, with Name at index 0.
			UserFunction u = Make(xml, enumLang.CSharp);
			Assert.Contains("System.Xml", Status);
			Assert.Equal("Name", u.GetPropertyName(0));

			SourceCode sc = new SourceCode();
			sc.code = xml;
			sc.References = new[] { "System.Xml.dll" };
			// The status bar is cleared first, so an empty Status afterwards proves the recompile
			// with System.Xml.dll succeeded. Root then returns XmlDocument's node name,
			// "#document".
			ClearStatus();
			u.setProperty(1, null, sc);
			Assert.Equal("", Status);
			Assert.Equal("#document", u.getProperty(Index(u, "Root"), null));
		}
	}
}
