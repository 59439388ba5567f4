using System;
using System.Windows.Forms;
using CyvoLix;
using EPLogic;
using Xunit;

namespace EP.Tests
{
	/// <summary>
	/// The logic-expression performer: the formula made in its editor, set by SetFormula, its
	/// variables set by SetVariable or by the per-variable properties, and Evaluate.
	/// </summary>
	public class EPLogicTests
	{
		const int ID_RunData = 2, ID_Result = 3;
		const int M_SetFormula = 0, M_SetVariable = 1, M_Evaluate = 2;
		const string Formula = "A > 5 AND NOT (B = \"x\" OR C)";

		/// <summary>
		/// The formula editor as PropLogicExpDesc opens it: the text is typed and OK pressed;
		/// null when the dialog stays open with a parse error.
		/// </summary>
		static LogicExp Edit(string text, out string error)
		{
			using (dlgLogicExp dlg = new dlgLogicExp())
			{
				dlg.LoadData(new LogicExp());
				dlg.Show();
				dlg.Controls["txtFormula"].Text = text;
				((Button)dlg.Controls["btOK"]).PerformClick();
				error = dlg.Controls["lblError"].Text;
				dlg.Close();
				return dlg.objRet;
			}
		}
		/// <summary>
		/// SetFormula with its parameter as the action holds it: the PropLogicExp of the
		/// parameter type, filled by the editor.
		/// </summary>
		static void SetFormula(IPerformer p, LogicExp exp)
		{
			clsAction act = new clsAction();
			act.nMethodID = p.getMethod(M_SetFormula).Index;
			act.methodParams = new clsProperty[] { new PropLogicExp(exp) };
			p.DO(act, null, null);
		}
		static EPLogicExp WithFormula(string text)
		{
			string error;
			EPLogicExp p = new EPLogicExp();
			SetFormula(p, Edit(text, out error));
			return p;
		}
		static bool Eval(string formula, params object[] values)
		{
			LogicExp e = new LogicExp();
			int index = 0;
			Assert.Equal(enmLogicParseError.OK, e.Parse(formula, false, ref index));
			foreach (LogicVariable v in e.Variables)
				v.Value = values[v.Name[0] - 'A'];
			return e.Evaluate();
		}

		[Fact]
		public void SetFormulaTakesTheEditedFormulaAndMalformedOnesGiveTheirError()
		{
			string error;
			LogicExp exp = Edit(Formula, out error);
			Assert.Equal("", error);
			Assert.Equal("[{A > 5 AND Not [{B = x} OR C]}]", exp.ToString());
			EPLogicExp p = new EPLogicExp();
			SetFormula(p, exp);
			Assert.Equal(Formula, ((LogicExp)p.getProperty(1, null)).GetExpression());

			Assert.Null(Edit("A > 5 AND B >", out error));
			Assert.StartsWith("InvalidName", error);
			Assert.Null(Edit("A > 5) OR B", out error));
			Assert.StartsWith("Unbalanced bracket", error);
		}

		[Fact]
		public void SetVariableAndEvaluateIntoADataName()
		{
			EPLogicExp p = WithFormula(Formula);
			ValroRelTests.Run(p, M_SetVariable, "A", 7);
			ValroRelTests.Run(p, M_SetVariable, "B", "y");
			ValroRelTests.Run(p, M_SetVariable, "C", false);
			ValroRelTests.Run(p, M_Evaluate, "res");
			Assert.Equal(true, p.getProperty(ID_RunData, "res"));
			ValroRelTests.Run(p, M_SetVariable, "B", "x");
			ValroRelTests.Run(p, M_Evaluate, "res");
			Assert.Equal(false, p.getProperty(ID_RunData, "res"));
		}

		[Fact]
		public void PerVariablePropertiesShowAndFeedTheEvaluation()
		{
			EPLogicExp p = WithFormula(Formula);
			Assert.Equal(7, p.Count);
			Assert.Equal(new[] { "A", "B", "C" }, new[] { p.GetPropertyName(4), p.GetPropertyName(5), p.GetPropertyName(6) });
			ValroRelTests.Run(p, M_SetVariable, "A", 7);
			Assert.Equal(true, p.getProperty(ID_Result, null));
			p.setProperty(4, null, 3);
			Assert.Equal(false, p.getProperty(ID_Result, null));
			p.setProperty(6, null, true);
			p.setProperty(4, null, 9);
			Assert.Equal(false, p.getProperty(ID_Result, null));
		}

		[Theory]
		[InlineData("A OR B AND C", true)]
		[InlineData("(A OR B) AND C", false)]
		[InlineData("NOT A OR C", false)]
		[InlineData("NOT (B OR C) AND A", true)]
		[InlineData("A AND NOT B AND NOT (C)", true)]
		public void AndBindsTighterThanOrAndNotAppliesToTheNextTerm(string formula, bool expected)
		{
			Assert.Equal(expected, Eval(formula, true, false, false));
		}

		[Theory]
		[InlineData("A > B", "10", "9", true)]
		[InlineData("A>=B", 5, 5.0, true)]
		[InlineData("A = B", 5, 6, false)]
		[InlineData("A < B", 5, 6, true)]
		[InlineData("A <= B", "2024-02-01", "2024-01-05", false)]
		[InlineData("A < B", "2024-01-05", "2024-02-01", true)]
		[InlineData("A <> B", "2024-01-05", "2024-01-05", false)]
		[InlineData("A < B", "abc", "abd", true)]
		[InlineData("A = B", "abc", "abc", true)]
		[InlineData("NOT A > B", "abc", "abc", true)]
		[InlineData("NOT A >= B", "abc", "abc", false)]
		[InlineData("NOT A < B", "abc", "abc", true)]
		[InlineData("NOT A <= B", "abc", "abc", false)]
		[InlineData("NOT A <> B", "abc", "abd", false)]
		public void ComparesNumbersThenDatesThenText(string formula, object a, object b, bool expected)
		{
			Assert.Equal(expected, Eval(formula, a, b));
		}
	}

	public partial class TestLoadWinTests
	{
		[Fact]
		public void LoadsEPLogicExp()
		{
			string s = Report("EPLogic.EPLogicExp, EPLogic");
			Assert.Contains("***Property count: 4\r\nName:\r\nFormula:", s);
			Assert.Contains("Method:SetFormula\r\nMethod:SetVariable\r\nMethod:Evaluate\r\n", s);
			Assert.EndsWith("No errors found", s);
		}
	}
}
