/*
 * Edits a logic formula as text. LoadData shows the current expression, and OK parses the trimmed
 * text into a new LogicExp. The dialog puts that expression in objRet and closes only when the
 * whole text parsed without error.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EPLogic
{
	/// <summary>
	/// The formula editor PropLogicExpDesc opens: the formula is typed as text and parsed on OK;
	/// a parse error is shown in the dialog and keeps it open.
	/// </summary>
	public class dlgLogicExp : Form
	{
		private TextBox txtFormula;
		private Label lblError;
		private Button btOK;
		private Button btCancel;
		public LogicExp objRet = null;

		public dlgLogicExp()
		{
			txtFormula = new TextBox();
			lblError = new Label();
			btOK = new Button();
			btCancel = new Button();
			SuspendLayout();
			txtFormula.Name = "txtFormula";
			txtFormula.Location = new Point(8, 8);
			txtFormula.Size = new Size(384, 20);
			// The anchors keep the formula and error boxes as wide as the resizable window, and
			// the buttons at its bottom right.
			txtFormula.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lblError.Name = "lblError";
			lblError.Location = new Point(8, 36);
			lblError.Size = new Size(384, 20);
			lblError.ForeColor = Color.Red;
			lblError.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			btOK.Name = "btOK";
			btOK.Text = "OK";
			btOK.Location = new Point(236, 64);
			btOK.Size = new Size(75, 23);
			btOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btOK.Click += new EventHandler(btOK_Click);
			btCancel.Text = "Cancel";
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Location = new Point(317, 64);
			btCancel.Size = new Size(75, 23);
			btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			AcceptButton = btOK;
			CancelButton = btCancel;
			ClientSize = new Size(400, 95);
			Controls.Add(txtFormula);
			Controls.Add(lblError);
			Controls.Add(btOK);
			Controls.Add(btCancel);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Logic expression";
			ResumeLayout(false);
		}
		public void LoadData(LogicExp exp)
		{
			txtFormula.Text = exp.GetExpression();
		}
		private void btOK_Click(object sender, EventArgs e)
		{
			string s = txtFormula.Text.Trim();
			LogicExp exp = new LogicExp();
			int index = 0;
			// index comes back as the position the parse reached; it is used both in the error
			// message and to check that all the text was consumed.
			enmLogicParseError ret = exp.Parse(s, false, ref index);
			if (ret != enmLogicParseError.OK)
			{
				// The message names the enum value and the position the parse reached, and the
				// dialog stays open so the text can be corrected.
				lblError.Text = ret.ToString() + " before position " + index.ToString();
				return;
			}
			// The parse returns early at the top level only on a ')' that no '(' opened.
			if (index < s.Length)
			{
				lblError.Text = "Unbalanced bracket before position " + index.ToString();
				return;
			}
			// The trimmed text, not the raw box contents, is stored on the new expression.
			exp.SetExpression(s);
			objRet = exp;
			DialogResult = DialogResult.OK;
		}
	}
}
