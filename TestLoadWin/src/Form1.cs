/*
 * A borderless form creates an instance of the type named by the first command-line argument,
 * reads its properties, events and methods, and stores a text report in a registry value under the
 * local machine hive. Activation starts a 500 ms timer. Each tick stops it and moves one step
 * through the stages in status: the first tick runs create, and the next runs test. The stage, the
 * created object and the growing report text sMsg are shared through fields. Only a successful
 * create restarts the timer, so test never runs after a failed load.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CyvoLix;
using System.IO;
using Microsoft.Win32;

namespace TestLoadWin
{
	enum enumTest
	{
		None,Create,Test
	}
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Starts at None, so the first tick runs create.
		/// </summary>
		enumTest status = enumTest.None;
		IPerformer obj = null;
		/// <summary>
		/// Set by Main from the first argument and left empty when there is none; create and test
		/// both skip their work when it is empty.
		/// </summary>
		public static string sArg = "";
		string sMsg = "";
		/// <summary>
		/// Stays true until reading any single property, event or method throws.
		/// </summary>
		bool bOK = true;
		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			// 
			// timer1
			// 
			this.timer1.Interval = 500;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(24, 16);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "Form1";
			this.Text = "Form1";
			this.Activated += new System.EventHandler(this.Form1_Activated);

		}
		#endregion

		[STAThread]
		static void Main(string[] args)
		{
			if (args != null)
			{
				if (args.Length > 0)
				{
					sArg = args[0];
				}
			}
			Application.Run(new Form1());
		}
		private void Form1_Activated(object sender, System.EventArgs e)
		{
			// Defers loading until the form is active, so create runs on the first timer tick.
			timer1.Enabled = true;
		}
		private void create()
		{
			bool actok = false;
			if (sArg.Length > 0)
			{
				try
				{
					Type t = Type.GetType(sArg);
					// Type.GetType returns null when the name cannot be resolved, so that case
					// gets its own message instead of an exception.
					if (t == null)
					{
						sMsg = "Cannot locate the DLL file or dependent files";
					}
					else
					{
						// A type that does not implement IPerformer makes this cast throw, and the
						// catch below records the failure.
						obj = (IPerformer) Activator.CreateInstance(t);
						if (obj != null)
						{
							sMsg = "Loading OK. \r\n";
							if (obj is Control)
							{
								// Only a performer that is also a control is hosted on the form,
								// and the form is shown.
								Controls.Add((Control)obj);
								Show();
							}
							actok = true;
						}
					}
				}
				catch (Exception err)
				{
					sMsg += "Failed:\r\n" + Utils.ExceptionString(err);
				}
			}
			if (actok)
			{
				status = enumTest.Create;
				timer1.Enabled = true;
			}
			else
			{
				// On failure the argument and message are stored and the form closes without
				// running test; CreateSubKey also opens the key if it already exists.
				RegistryKey rk = Registry.LocalMachine.CreateSubKey("Software\\Ixnorel\\Limnor");
				rk.SetValue("TestLoad", sArg + " \r\n" + sMsg);
				rk.Close();
				Close();
			}
		}
		private void test()
		{
			if (sArg.Length > 0)
			{
				string s;
				int count = 0;
				int k;
				try
				{
					if (obj != null)
					{
						count = obj.Count;
						obj.setDefault();
						sMsg = sMsg + "***Property count: " + count.ToString() + "\r\n";
						for (k = 0; k < count; k++)
						{
							// The catch inside the loop lets one bad property be reported while
							// the remaining ones are still read.
							try
							{
								s = obj.GetPropertyName(k);
								sMsg = sMsg + s + ":";
								s = clsProperty.ToString(obj[k].objProperty.getCoreValue());
								sMsg += s;
							}
							catch (Exception err)
							{
								bOK = false;
								sMsg = sMsg + "Error reading property. " + Utils.ExceptionString(err);
							}
							sMsg += "\r\n";
						}
						count = obj.getEventCount();
						sMsg = sMsg + "***Event count: " + count.ToString() + "\r\n";
						for (k = 0; k < count; k++)
						{
							try
							{
								sMsg = sMsg + "Event:" + obj.getEventNameByID(obj.getEventByIndex(k).ID);
							}
							catch (Exception err)
							{
								bOK = false;
								sMsg = sMsg + "Error getting event " + k.ToString() + ". " + Utils.ExceptionString(err);
							}
							sMsg += "\r\n";
						}
						count = obj.getMethodCount();
						sMsg = sMsg + "***Method count: " + count.ToString() + "\r\n";
						for (k = 0; k < count; k++)
						{
							try
							{
								sMsg = sMsg + "Method:" + obj.getMethod(k).MethodName;
							}
							catch (Exception err)
							{
								bOK = false;
								sMsg = sMsg + "Error getting method " + k.ToString() + ". " + Utils.ExceptionString(err);
							}
							sMsg += "\r\n";
						}
						sMsg += "=======================\r\n";
						if (bOK)
						{
							sMsg += "No errors found";
						}
						else
						{
							sMsg += "Some error(s) found. You may click Back button and remove those properties/methods/events which cause problems. Use Save button to save the results to a file for easier reviewing.";
						}
					}
					else
					{
						sMsg = "Failed. Unknown error. \r\n";
					}
				}
				catch (Exception err)
				{
					sMsg = sMsg + "Failed:\r\n" + Utils.ExceptionString(err);
				}
				RegistryKey rk = Registry.LocalMachine.CreateSubKey("Software\\Ixnorel\\Limnor");
				// Writes the same value name as create's failure path, with the argument on the
				// first line followed by the report.
				rk.SetValue("TestLoad", sArg + " \r\n" + sMsg.Replace('\0', ' '));
				rk.Close();
				status = enumTest.Test;
			}
			Close();
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// The timer is stopped before the step runs so a slow step cannot be re-entered.
			timer1.Enabled = false;
			if (status == enumTest.None)
			{
				create();
			}
			else if (status == enumTest.Create)
			{
				test();
			}
			else
			{
				Close();
			}
		}
	}
}
