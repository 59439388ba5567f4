/*
 * Edits one action of a performer's method. LoadData pairs each parameter's description with the
 * action's stored value, runs the method's init or hook code, and builds one table row per
 * parameter. Each edit goes through setParameter into action.methodParams and the method's
 * OnParameterSet, and then the rows are rebuilt so that any changes a hook made to other
 * parameters show. OK takes the typed values once more, then the name.
 */
using System;
using System.Windows.Forms;
using CyvoLix;

namespace EP
{
	/// <summary>
	/// The parameters of an action, one row each: typed in, chosen from the parameter's list, or
	/// set with its dialog ("..."); the method's hooks keep related parameters in step.
	/// </summary>
	public class dlgAction : Form
	{
		private TextBox txtName = new TextBox();
		private TableLayoutPanel tbl = new TableLayoutPanel();
		private clsMethod method;
		private clsAction action;
		private clsPropertyDesc[] descs;

		public dlgAction()
		{
			Text = "Action";
			Width = 400;
			tbl.Dock = DockStyle.Fill;
			tbl.ColumnCount = 3;
			tbl.AutoScroll = true;
			txtName.Dock = DockStyle.Top;
			Button ok = new Button();
			ok.Text = "OK";
			ok.Dock = DockStyle.Bottom;
			ok.Click += new EventHandler(ok_Click);
			Controls.Add(tbl);
			Controls.Add(txtName);
			Controls.Add(ok);
			AcceptButton = ok;
		}
		public void LoadData(IPerformer p, clsMethod m, clsAction act)
		{
			method = m;
			action = act;
			// Stored values are kept only when their count matches the method's. Otherwise every
			// parameter starts over and is initialised below rather than hooked.
			bool bNew = act.methodParams == null || act.methodParams.Length != m.ParamCount;
			if (bNew)
				act.methodParams = new clsProperty[m.ParamCount];
			descs = new clsPropertyDesc[m.ParamCount];
			for (int i = 0; i < descs.Length; i++)
			{
				clsPropertyDesc d = m.getParameterType(i);
				// The method's description is cloned, so setting objProperty and the owner here
				// leaves the method's own description unchanged.
				descs[i] = d == null ? new clsPropertyDesc() : d.Clone2();
				if (descs[i].objProperty == null)
					descs[i].objProperty = new clsProperty();
				// After this, the description and the action share one clsProperty object, so a
				// value set through descs[i].objProperty is already in the action.
				if (act.methodParams[i] == null)
					act.methodParams[i] = descs[i].objProperty;
				else
					descs[i].objProperty = act.methodParams[i];
				descs[i].SetOwner(p);
			}
			try
			{
				if (bNew)
				{
					for (int i = 0; i < descs.Length; i++)
						m.OnInitParameter(act, i, descs);
				}
				else
					m.OnHookAction(act, descs);
			}
			catch (Exception ex)
			{
				// A failing init or hook is reported, and the dialog still opens with the values
				// as they are.
				clsAppGlobals.NotifyException(this, ex);
			}
			txtName.Text = act.sName;
			Text = p.InstanceName + "." + m.MethodName;
			loadRows();
		}
		private void loadRows()
		{
			// The rows are rebuilt from descs each time, so values that a hook changed are shown.
			tbl.Controls.Clear();
			for (int i = 0; i < descs.Length; i++)
			{
				clsPropertyDesc d = descs[i];
				tbl.Controls.Add(new Label() { Text = method.GetParameterName(i), AutoSize = true }, 0, i);
				stPropertySelection[] ss = d.GetSelectionList();
				Control c;
				if (ss != null)
				{
					ComboBox cb = new ComboBox();
					cb.DropDownStyle = ComboBoxStyle.DropDownList;
					foreach (stPropertySelection sel in ss)
						cb.Items.Add(sel);
					cb.Text = d.ToDispString();
					cb.SelectedIndexChanged += new EventHandler(param_Changed);
					c = cb;
				}
				else
				{
					TextBox tb = new TextBox();
					tb.Text = d.ToDispString();
					tb.ReadOnly = !d.allowInPlaceEditing();
					if (!tb.ReadOnly)
						tb.Leave += new EventHandler(param_Changed);
					c = tb;
				}
				// The row index, which the change, dialog and OK handlers read back.
				c.Tag = i;
				c.Width = 220;
				tbl.Controls.Add(c, 1, i);
				if (d.useSelectionDialog())
				{
					Button bt = new Button();
					bt.Text = "...";
					bt.Width = 30;
					bt.Tag = i;
					bt.Click += new EventHandler(param_Dialog);
					tbl.Controls.Add(bt, 2, i);
				}
			}
		}
		private void setParameter(int i, Control c)
		{
			ComboBox cb = c as ComboBox;
			// A combo box with nothing selected leaves the value as it was, but the value is still
			// stored in the action and the hook still runs.
			if (cb != null && cb.SelectedItem != null)
				descs[i].objProperty.setProperty(((stPropertySelection)cb.SelectedItem).Value);
			else if (cb == null)
				descs[i].objProperty.FromString(c.Text);
			action.methodParams[i] = descs[i].objProperty;
			method.OnParameterSet(action, i, descs);
		}
		private void param_Changed(object sender, EventArgs e)
		{
			try
			{
				// Rows are rebuilt only when the change is to a parameter other than the last;
				// with three parameters, that means indexes 0 and 1. The rebuild also waits until
				// this handler has returned, because it clears the table that holds the sender.
				int i = (int)((Control)sender).Tag;
				setParameter(i, (Control)sender);
				// a parameter may change what the others are
				if (i < descs.Length - 1)
					BeginInvoke(new MethodInvoker(loadRows));
			}
			catch (Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
		}
		private void param_Dialog(object sender, EventArgs e)
		{
			int i = (int)((Control)sender).Tag;
			object v = descs[i].objProperty.getValue();
			if (descs[i].showSelectionDialog(this, ref v))
			{
				descs[i].objProperty.setProperty(v);
				method.OnParameterSet(action, i, descs);
				// Unlike a typed change, this rebuilds the rows at once, and it does so for the
				// last parameter too.
				loadRows();
			}
		}
		private void ok_Click(object sender, EventArgs e)
		{
			try
			{
				// This catches a box whose Leave has not fired, as when Enter presses OK.
				// Read-only boxes and combo boxes already hold their values.
				foreach (Control c in tbl.Controls)
				{
					if (c is TextBox && !((TextBox)c).ReadOnly)
						setParameter((int)c.Tag, c);
				}
				action.sName = txtName.Text;
				// This line is not reached when a parameter throws, so the dialog stays open.
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
		}
	}
}
