/*
 * Checks the logic-expression performer and the parser behind its formula editor. A formula is
 * parsed by LogicExp.Parse and handed to EPLogicExp through a SetFormula action whose only
 * parameter is a PropLogicExp. Variables are then set by method calls or by the performer's
 * indexed properties. The result is read back either from run data under a data name or from the
 * result property. Eval skips the performer and binds each variable, by the first letter of its
 * name, to a positional argument, so precedence and comparison rules can be checked directly.
 */
using System;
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
		/// <summary>
		/// Evaluate stores its result in run data under the data name passed to it, so ID_RunData
		/// is read with that name, while ID_Result is read with no name.
		/// </summary>
		const int ID_RunData = 2, ID_Result = 3;
		const int M_SetFormula = 0, M_SetVariable = 1, M_Evaluate = 2;
		const string Formula = "A > 5 AND NOT (B = \"x\" OR C)";

		/// <summary>
		/// The formula parsed as the formula editor parses it.
		/// </summary>
		static LogicExp Parse(string text, out int index, out enmLogicParseError error)
		{
			LogicExp e = new LogicExp();
			index = 0;
			// Parsing starts at index 0 and moves index forward by ref; on return it marks where
			// parsing stopped, which is the text's length for a whole formula and less when the
			// parse ends early.
			error = e.Parse(text, false, ref index);
			return e;
		}
		/// <summary>
		/// SetFormula with its parameter as the action holds it: the PropLogicExp of the
		/// parameter type, filled by the formula editor.
		/// </summary>
		static void SetFormula(IPerformer p, LogicExp exp)
		{
			clsAction act = new clsAction();
			// The action names the method by the Index that getMethod reports for position
			// M_SetFormula, not by the position itself.
			act.nMethodID = p.getMethod(M_SetFormula).Index;
			act.methodParams = new clsProperty[] { new PropLogicExp(exp) };
			p.DO(act, null, null);
		}
		static EPLogicExp WithFormula(string text)
		{
			int index;
			enmLogicParseError error;
			EPLogicExp p = new EPLogicExp();
			// The parse error is not checked here, so callers must pass well-formed formulas.
			SetFormula(p, Parse(text, out index, out error));
			return p;
		}
		static bool Eval(string formula, params object[] values)
		{
			int index;
			enmLogicParseError error;
			LogicExp e = Parse(formula, out index, out error);
			Assert.Equal(enmLogicParseError.OK, error);
			foreach (LogicVariable v in e.Variables)
				v.Value = values[v.Name[0] - 'A'];
			return e.Evaluate();
		}

		[Fact]
		public void SetFormulaTakesTheParsedFormulaAndMalformedOnesGiveTheirError()
		{
			int index;
			enmLogicParseError error;
			LogicExp exp = Parse(Formula, out index, out error);
			Assert.Equal(enmLogicParseError.OK, error);
			Assert.Equal(Formula.Length, index);
			// ToString brackets each sub-expression, writes NOT as Not and leaves out the quotes
			// around x.
			Assert.Equal("[{A > 5 AND Not [{B = x} OR C]}]", exp.ToString());
			EPLogicExp p = new EPLogicExp();
			SetFormula(p, exp);
			// Property 1 gives back the very LogicExp instance that was passed in, not a copy of
			// it.
			Assert.Same(exp, p.getProperty(1, null));

			Parse("A > 5 AND B >", out index, out error);
			Assert.Equal(enmLogicParseError.InvalidName, error);
			// A ')' that no '(' opened ends the parse before the end of the text.
			Parse("A > 5) OR B", out index, out error);
			Assert.Equal(enmLogicParseError.OK, error);
			// "A > 5) OR B" has ')' at position 5 and a space at 6, so index 7 points at OR: the
			// stray ')' and the space after it are consumed and the rest is left unread.
			Assert.Equal(7, index);
		}

		[Fact]
		public void SetVariableAndEvaluateIntoADataName()
		{
			EPLogicExp p = WithFormula(Formula);
			ValroRelTests.Run(p, M_SetVariable, "A", 7);
			ValroRelTests.Run(p, M_SetVariable, "B", "y");
			ValroRelTests.Run(p, M_SetVariable, "C", false);
			ValroRelTests.Run(p, M_Evaluate, "res");
			// With A=7, B="y" and C=false, A > 5 is true and (B = "x" OR C) is false, so NOT makes
			// it true and AND gives true.
			Assert.Equal(true, p.getProperty(ID_RunData, "res"));
			ValroRelTests.Run(p, M_SetVariable, "B", "x");
			ValroRelTests.Run(p, M_Evaluate, "res");
			// With B="x" the OR becomes true, NOT turns it false, and so does the whole AND.
			Assert.Equal(false, p.getProperty(ID_RunData, "res"));
		}

		[Fact]
		public void PerVariablePropertiesShowAndFeedTheEvaluation()
		{
			EPLogicExp p = WithFormula(Formula);
			// The three properties after the performer's own ones, at indexes 4 to 6, are the
			// formula's variables in the order they first appear.
			Assert.Equal(7, p.Count);
			Assert.Equal(new[] { "A", "B", "C" }, new[] { p.GetPropertyName(4), p.GetPropertyName(5), p.GetPropertyName(6) });
			ValroRelTests.Run(p, M_SetVariable, "A", 7);
			// The result is read with B and C never set, and A=7 alone still makes it true.
			Assert.Equal(true, p.getProperty(ID_Result, null));
			p.setProperty(4, null, 3);
			// Property 4 is A, so 3 makes A > 5 false and the AND false.
			Assert.Equal(false, p.getProperty(ID_Result, null));
			p.setProperty(6, null, true);
			p.setProperty(4, null, 9);
			// C=true makes NOT (... OR C) false, so no value of A can make the result true.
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
			// With A=true, B=false and C=false, "A OR B AND C" is true only as A OR (B AND C), and
			// "NOT A OR C" is false only as (NOT A) OR C.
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
			// "10" > "9" holds only when text that reads as numbers is compared as numbers, and
			// the NOT cases agree with NOT (A op B): for equal "abc" values, > and < give true,
			// while >= and <= give false.
			Assert.Equal(expected, Eval(formula, a, b));
		}
	}
}
