/*
 * Startup window for a calculator. Main joins the command-line arguments into Global.command and
 * builds this form. When arguments were given, it goes straight to RunForm; otherwise the form
 * shows an intro text and two boxes for the maximum digits and the maximum history commands. Each
 * box's TextChanged handler range-checks its value into a static flag, and SetFonts turns both
 * flags into bold or regular fonts and the Run button's enabled state. Run parses both boxes,
 * hides this form and hands the values and the form to RunForm.Run, while a timer keeps the form
 * hidden whenever Global.runFormUp is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace MyNamespace
{
	public class StartupForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonDefault;
		private System.Windows.Forms.Button buttonExit;
		private System.Windows.Forms.Button buttonRun;
		private System.Windows.Forms.Label labelMaxCommands;
		private System.Windows.Forms.Label labelMaxDigits;
		private System.Windows.Forms.RichTextBox richTextIntro;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox textBoxMaxCommands;
		private System.Windows.Forms.TextBox textBoxMaxDigits;
		private System.Windows.Forms.Timer timerStartup;

		// startup menu
		static bool bMaxCommands;		// max commands value in range
		static bool bMaxDigits;			// max digits value in range
		/// <summary>
		/// Values that SetDefault writes into the two boxes; the max fields are the inclusive upper
		/// bounds the handlers check against.
		/// </summary>
		static int defaultCommands;
		static int defaultDigits;	
		static int maxCommands;
		static int maxDigits;	
		/// <summary>
		/// Zero until Main sets it to 1, so the timer counts only from then on and stops itself
		/// once the count passes 100.
		/// </summary>
		static int startupTicks;

		//==============================================================
		public StartupForm()
		{   
			InitializeComponent();

			MultiID.muDMax = 8;
			MultiID.muNMax = 16777300;
			// With the values above, 8 * 16777300 = 134218400, which is both the digit limit and
			// the default.
			maxDigits = MultiID.muDMax * MultiID.muNMax;
			defaultDigits = maxDigits;

			maxCommands = 100000;
			defaultCommands = 1000;

			// Replaces the designer text in both boxes, which fires their TextChanged handlers,
			// and then forces both flags and Run to true.
			SetDefault();

			Text = Global.title+" - Startup";

			Pr("");
			Pr("   "+Global.name1);
			Pr("   "+Global.name2);
			Pr("   "+Global.version);
			Pr("   "+Global.author);
			Pr("   "+Global.address);
			Pr("");
			Pr("NordaNix is a calculator program with the following features:");
			Pr("");
			Pr("     Can calculate with integer matrices and integer scalars");
			Pr("     Extra precision integers with millions of digits");
			Pr("     Uses Fast Hartley Transform to speed-up long multiplies");
			Pr("     Uses Binary Splitting to speed-up computing factorials");
			Pr("     Separate input and output notation, base 2 to base 36");
			Pr("     Greatest Common Divisor function");
			Pr("     Modulo arithmetic options");
			Pr("     Bernoulli numbers, Euler Numbers");
			Pr("     Boolean functions");
			Pr("     Random number generator");
			Pr("     Prime factor algorithm using the Elliptic Curve Method");
			Pr("     Number theoretic functions Phi, Sigma and Tau");
			Pr("     Prime testing and searching using the Adleman function");
			Pr("     Algebraic notation (not reverse polish)");
			Pr("     If-Then-Else statement");
			Pr("     Goto statement");
			Pr("     Can run NordaNix code from files");
			Pr("     Hot Help from F1 key");
			Pr("     Written in Microsoft Visual C# .NET 2005 for Windows");
		} // end constructor StartupForm

		//==============================================================
		// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		} // end Dispose

		//==============================================================
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartupForm));
			this.richTextIntro = new System.Windows.Forms.RichTextBox();
			this.buttonRun = new System.Windows.Forms.Button();
			this.buttonExit = new System.Windows.Forms.Button();
			this.labelMaxDigits = new System.Windows.Forms.Label();
			this.labelMaxCommands = new System.Windows.Forms.Label();
			this.textBoxMaxDigits = new System.Windows.Forms.TextBox();
			this.textBoxMaxCommands = new System.Windows.Forms.TextBox();
			this.buttonDefault = new System.Windows.Forms.Button();
			this.timerStartup = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// richTextIntro
			// 
			this.richTextIntro.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(208)), ((System.Byte)(244)), ((System.Byte)(255)));
			this.richTextIntro.Font = new System.Drawing.Font("Tahoma", 9.75F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.richTextIntro.ForeColor = System.Drawing.Color.Blue;
			this.richTextIntro.Location = new System.Drawing.Point(0, 0);
			this.richTextIntro.Name = "richTextIntro";
			this.richTextIntro.ReadOnly = true;
			this.richTextIntro.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
			this.richTextIntro.Size = new System.Drawing.Size(464, 478);
			this.richTextIntro.TabIndex = 7;
			this.richTextIntro.Text = "";
			this.richTextIntro.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonRun_KeyDown);
			// 
			// buttonRun
			// 
			this.buttonRun.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.buttonRun.Location = new System.Drawing.Point(480, 431);
			this.buttonRun.Name = "buttonRun";
			this.buttonRun.Size = new System.Drawing.Size(40, 23);
			this.buttonRun.TabIndex = 0;
			this.buttonRun.Text = "Run";
			this.buttonRun.Click += new System.EventHandler(this.buttonRun_Click);
			this.buttonRun.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonRun_KeyDown);
			// 
			// buttonExit
			// 
			this.buttonExit.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.buttonExit.Location = new System.Drawing.Point(536, 430);
			this.buttonExit.Name = "buttonExit";
			this.buttonExit.Size = new System.Drawing.Size(40, 24);
			this.buttonExit.TabIndex = 1;
			this.buttonExit.Text = "Exit";
			this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
			this.buttonExit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonRun_KeyDown);
			// 
			// labelMaxDigits
			// 
			this.labelMaxDigits.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.labelMaxDigits.Location = new System.Drawing.Point(472, 88);
			this.labelMaxDigits.Name = "labelMaxDigits";
			this.labelMaxDigits.Size = new System.Drawing.Size(128, 16);
			this.labelMaxDigits.TabIndex = 2;
			this.labelMaxDigits.Text = "Max Digits in a Number";
			// 
			// labelMaxCommands
			// 
			this.labelMaxCommands.Location = new System.Drawing.Point(472, 192);
			this.labelMaxCommands.Name = "labelMaxCommands";
			this.labelMaxCommands.Size = new System.Drawing.Size(144, 16);
			this.labelMaxCommands.TabIndex = 3;
			this.labelMaxCommands.Text = "Max Commands in History";
			// 
			// textBoxMaxDigits
			// 
			this.textBoxMaxDigits.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.textBoxMaxDigits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxMaxDigits.Location = new System.Drawing.Point(496, 104);
			this.textBoxMaxDigits.Name = "textBoxMaxDigits";
			this.textBoxMaxDigits.Size = new System.Drawing.Size(72, 20);
			this.textBoxMaxDigits.TabIndex = 4;
			this.textBoxMaxDigits.Text = "33554600";
			this.textBoxMaxDigits.TextChanged += new System.EventHandler(this.textBoxMaxDigits_TextChanged);
			this.textBoxMaxDigits.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonRun_KeyDown);
			// 
			// textBoxMaxCommands
			// 
			this.textBoxMaxCommands.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxMaxCommands.Location = new System.Drawing.Point(496, 208);
			this.textBoxMaxCommands.Name = "textBoxMaxCommands";
			this.textBoxMaxCommands.Size = new System.Drawing.Size(72, 20);
			this.textBoxMaxCommands.TabIndex = 5;
			this.textBoxMaxCommands.Text = "100000";
			this.textBoxMaxCommands.TextChanged += new System.EventHandler(this.textBoxMaxCommands_TextChanged);
			this.textBoxMaxCommands.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonRun_KeyDown);
			// 
			// buttonDefault
			// 
			this.buttonDefault.Location = new System.Drawing.Point(480, 280);
			this.buttonDefault.Name = "buttonDefault";
			this.buttonDefault.Size = new System.Drawing.Size(104, 24);
			this.buttonDefault.TabIndex = 6;
			this.buttonDefault.Text = "Default Settings";
			this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
			this.buttonDefault.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonRun_KeyDown);
			// 
			// timerStartup
			// 
			this.timerStartup.Enabled = true;
			this.timerStartup.Tick += new System.EventHandler(this.timerStartup_Tick);
			// 
			// StartupForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(608, 476);
			this.Controls.Add(this.buttonDefault);
			this.Controls.Add(this.textBoxMaxCommands);
			this.Controls.Add(this.textBoxMaxDigits);
			this.Controls.Add(this.labelMaxCommands);
			this.Controls.Add(this.labelMaxDigits);
			this.Controls.Add(this.buttonExit);
			this.Controls.Add(this.buttonRun);
			this.Controls.Add(this.richTextIntro);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "StartupForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "<App.Title> - Startup";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.memberFormClosing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonRun_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();

		} // end InitializeComponent
		#endregion

		//==============================================================
		[STAThread]
		static void Main(string[] args) 
		{
			// The reference is not used after this line.
			Global dummy = new Global();

			// Arguments are joined into Global.command.
			string st2;
			for (int i=0; i < args.Length; i++)
			{
				st2 = args[i];
				if (i==0) 
				{
					// The first argument is quoted if it has a drive prefix such as C:\ at index
					// 1, even with no space, or if it contains a space; later arguments are quoted
					// only for a space.
					if ((st2.Length>2 
						&& st2.Substring(1,2)==":\\") 
						|| st2.IndexOf(' ') >= 0 )
					{
						st2 = "\"" + st2 + "\"";
					} // endif folder name needs to be in quotes, too
				}
				else
				{
					if (st2.IndexOf(' ') >= 0)
					{
						st2 = "\"" + st2 + "\"";
					} // endif argument needs to be in quotes
				} 
				// Each piece is prefixed with a space, so the joined text starts with a blank.
				Global.command = 
					Global.command + " " + st2;
			}  // end for(exe folder and command line)
			st2 = "";
			// parmsDone stays false only when something was appended to Global.command.
			if (Global.command=="") Global.parmsDone=true;
			else Global.parmsDone=false;

			StartupForm startForm = new StartupForm();
			if(!Global.parmsDone)
			{
				// With arguments, the run starts at once with the default box values, before the
				// message loop.
				startForm.buttonRunCalc();
			}
			startupTicks = 1;
			// The run may have disposed this form already, in which case there is nothing to run.
			if (!startForm.IsDisposed)
				Application.Run(startForm);
		} // end Main

		//==============================================================
		private void Pr(string st)
		{
			// Rewrites the whole text each call, adding three spaces before the line and a newline
			// after it.
			richTextIntro.Text = richTextIntro.Text + "   " +st+"\n";
		} // end Pr

		//==============================================================
		private void textBoxMaxDigits_TextChanged(object sender, System.EventArgs e)
		{
			string trimmed;
			
			// trim any leading space
			trimmed = textBoxMaxDigits.Text.TrimStart(new char[] {' '});
			// Assigning Text re-raises this handler; the nested call finds no leading space, so it
			// goes only one level deep.
			textBoxMaxDigits.Text = trimmed;

			if (Global.IsInt32(trimmed))
			{
				int value = Convert.ToInt32(trimmed);
				// Accepts 1 through maxDigits inclusive; empty or non-integer text clears the
				// flag.
				bMaxDigits = (1<=value) && (value <= maxDigits);
			}
			else
			{
				bMaxDigits = false;
			} // endif valid integer

			// trim any final blanks
			int i = trimmed.Length;
			// Trailing spaces are trimmed after validation, so the check above already used the
			// text with its trailing spaces; the reassignment below re-runs this handler on the
			// trimmed text, and the caret is put back at the end.
			if (i>0)
			{
				if (trimmed[i-1]==' ')
				{
					trimmed = trimmed.TrimEnd(new char[] {' '});
					textBoxMaxDigits.Text = trimmed;
					textBoxMaxDigits.SelectionStart = trimmed.Length;
				}
			} // endif nonempty

			// Must come after the flag is set, because it reads both flags.
			SetFonts();
		} // end textBoxMaxDigits_TextChanged

		//==============================================================
		private void textBoxMaxCommands_TextChanged(object sender, System.EventArgs e)
		{
			string trimmed;
			
			// trim any leading space
			trimmed = textBoxMaxCommands.Text.TrimStart(new char[] {' '});
			textBoxMaxCommands.Text = trimmed;

			if (Global.IsInt32(trimmed))
			{
				int value = Convert.ToInt32(trimmed);
				// Accepts 1 through maxCommands, that is up to 100000.
				bMaxCommands = (1<=value) && (value <= maxCommands);
			}
			else
			{
				bMaxCommands = false;
			} // endif valid integer

			// trim any final blanks
			int i = trimmed.Length;
			if (i>0)
			{
				if (trimmed[i-1]==' ')
				{
					trimmed = trimmed.TrimEnd(new char[] {' '});
					textBoxMaxCommands.Text = trimmed;
					textBoxMaxCommands.SelectionStart = trimmed.Length;
				}
			} // endif nonempty

			SetFonts();
		} // end textBoxMaxCommands_TextChanged


		//==============================================================
		private void buttonDefault_Click(object sender, 
			System.EventArgs e)
		{
			SetDefault();
		} // end buttonDefault_Click

		//==============================================================
		private void SetDefault()
		{
			textBoxMaxDigits.Text = defaultDigits.ToString();
			textBoxMaxCommands.Text = defaultCommands.ToString();
			// Sets the flags directly instead of waiting on SetFonts, since the defaults are in
			// range.
			buttonRun.Enabled = bMaxCommands = bMaxDigits = true;
		} // end SetDefault

		//==============================================================
		private void buttonRun_Click(object sender, 
			System.EventArgs e)
		{ 
			buttonRunCalc(); 
		} // end buttonRun_Click

		//============================================================
		private void buttonRunCalc()
		{
			// Convert.ToInt32 throws on invalid text; this is reached by Run only while both flags
			// are true, and from Main only with the defaults.
			int md
				= Convert.ToInt32(textBoxMaxDigits.Text);
			int mc
				= Convert.ToInt32(textBoxMaxCommands.Text);
			this.Hide();
			RunForm f2 = new RunForm();
			f2.Show();
			// Passes this form along so RunForm can refer back to it.
			f2.Run(md, mc, this);
		} // end buttonRunCalc

		//==============================================================
		private void SetFonts()
		{
			// Bold marks a value in range, regular marks one out of range; Run is enabled only
			// when both are in range.
			if (bMaxDigits)
				textBoxMaxDigits.Font 
					= new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
			else
				textBoxMaxDigits.Font 
					= new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
			if (bMaxCommands)
				textBoxMaxCommands.Font 
					= new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
			else
				textBoxMaxCommands.Font 
					= new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
			if (bMaxDigits && bMaxCommands)
				buttonRun.Enabled = true;
			else
				buttonRun.Enabled = false;
		} // end SetFonts


		//===========================================================================
		public void TotalQuit()
		{
			// Lets another form close this one and end the message loop.
			Dispose(true);
		} // end TotalQuit


		//===========================================================================
		private void buttonExit_Click(object sender, System.EventArgs e)
		{
			Dispose(true);
		} // end buttonExit_Click

		//===========================================================================
		// keyboard alternatives
		private void buttonRun_KeyDown(object sender, 
			System.Windows.Forms.KeyEventArgs e)
		{
			// Every control on the form is wired to this handler, so Escape closes the form from
			// any focus.
			if(e.KeyCode == System.Windows.Forms.Keys.Escape)
			{
				Dispose(true);
			} // endif escape
		} // end buttonRun_KeyDown

		//===========================================================================
		private void timerStartup_Tick(object sender, System.EventArgs e)
		{
			// With no Interval set, the timer uses the Windows Forms default of 100 ms, so
			// counting stops after about ten seconds.
			if (startupTicks > 0)
				startupTicks++;
			// Hides this form again if it is shown while RunForm is up.
			if (Global.runFormUp)
			{
				this.Hide();
			}
			if (startupTicks > 100)
			{
				timerStartup.Enabled = false;
			}
		} //end timerStartup_Tick

		//===========================================================================
		private void memberFormClosing(object sender, 
			System.ComponentModel.CancelEventArgs e)
		{
			// Closing with the window frame disposes the form, just like Exit.
			Dispose(true);
		} // end memberFormClosing

	} // end class StartupForm
} // end namespace MyNamespace
