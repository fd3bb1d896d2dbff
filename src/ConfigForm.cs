/*
 * A configuration dialog that shows the current window sizes, history limit and priority, checks
 * the edits and writes them back to the run window and Common. Config must be called after
 * construction: it claims the shared Common.configUp flag and fills the boxes through
 * DisplayValues. Each text change re-checks every box and enables OK and Apply only when all are
 * in range. ApplyValues then calls the RunForm setters, Common.ReSizeHist and Common.SetPriority.
 * OK, Cancel, Escape, the Closing event and the timer all clear configUp, so a later Config call
 * can open a new window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MyNamespace
{
	/// <summary>
	/// Configuration window: the sizes of the run, help and history windows, the maximum commands
	/// in history and the thread priority.
	/// </summary>
	public class ConfigForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonApply;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label labelHeight;
		private System.Windows.Forms.Label labelHelp;
		private System.Windows.Forms.Label labelHist;
		private System.Windows.Forms.Label labelMaxCommands;
		private System.Windows.Forms.Label labelPriority;
		private System.Windows.Forms.Label labelRun;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelWidth;
		private System.Windows.Forms.TextBox textBoxHelpHeight;
		private System.Windows.Forms.TextBox textBoxHelpWidth;
		private System.Windows.Forms.TextBox textBoxHistHeight;
		private System.Windows.Forms.TextBox textBoxHistWidth;
		private System.Windows.Forms.TextBox textBoxMaxCommands;
		private System.Windows.Forms.TextBox textBoxPriority;
		private System.Windows.Forms.TextBox textBoxRunHeight;
		private System.Windows.Forms.TextBox textBoxRunWidth;
		private System.Windows.Forms.Timer timerConfig;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		// Ranges accepted in the text boxes, inclusive.
		const int minSize = 100;
		const int maxSize = 10000;
		const int maxCommands = 100000;

		public ConfigForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelWidth = new System.Windows.Forms.Label();
			this.labelHeight = new System.Windows.Forms.Label();
			this.labelRun = new System.Windows.Forms.Label();
			this.labelHelp = new System.Windows.Forms.Label();
			this.labelHist = new System.Windows.Forms.Label();
			this.labelMaxCommands = new System.Windows.Forms.Label();
			this.labelPriority = new System.Windows.Forms.Label();
			this.textBoxRunWidth = new System.Windows.Forms.TextBox();
			this.textBoxRunHeight = new System.Windows.Forms.TextBox();
			this.textBoxHelpWidth = new System.Windows.Forms.TextBox();
			this.textBoxHelpHeight = new System.Windows.Forms.TextBox();
			this.textBoxHistWidth = new System.Windows.Forms.TextBox();
			this.textBoxHistHeight = new System.Windows.Forms.TextBox();
			this.textBoxMaxCommands = new System.Windows.Forms.TextBox();
			this.textBoxPriority = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonApply = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.timerConfig = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.Location = new System.Drawing.Point(16, 8);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(400, 24);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = "<App.Title> Configuration";
			// 
			// labelWidth
			// 
			this.labelWidth.Location = new System.Drawing.Point(208, 40);
			this.labelWidth.Name = "labelWidth";
			this.labelWidth.Size = new System.Drawing.Size(72, 16);
			this.labelWidth.TabIndex = 1;
			this.labelWidth.Text = "Width";
			// 
			// labelHeight
			// 
			this.labelHeight.Location = new System.Drawing.Point(296, 40);
			this.labelHeight.Name = "labelHeight";
			this.labelHeight.Size = new System.Drawing.Size(72, 16);
			this.labelHeight.TabIndex = 2;
			this.labelHeight.Text = "Height";
			// 
			// labelRun
			// 
			this.labelRun.Location = new System.Drawing.Point(16, 64);
			this.labelRun.Name = "labelRun";
			this.labelRun.Size = new System.Drawing.Size(184, 16);
			this.labelRun.TabIndex = 3;
			this.labelRun.Text = "Run Window (100 to 10000)";
			// 
			// textBoxRunWidth
			// 
			this.textBoxRunWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxRunWidth.Location = new System.Drawing.Point(208, 62);
			this.textBoxRunWidth.Name = "textBoxRunWidth";
			this.textBoxRunWidth.Size = new System.Drawing.Size(72, 20);
			this.textBoxRunWidth.TabIndex = 4;
			this.textBoxRunWidth.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			this.textBoxRunWidth.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConfigForm_KeyDown);
			// 
			// textBoxRunHeight
			// 
			this.textBoxRunHeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxRunHeight.Location = new System.Drawing.Point(296, 62);
			this.textBoxRunHeight.Name = "textBoxRunHeight";
			this.textBoxRunHeight.Size = new System.Drawing.Size(72, 20);
			this.textBoxRunHeight.TabIndex = 5;
			this.textBoxRunHeight.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			this.textBoxRunHeight.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConfigForm_KeyDown);
			// 
			// labelHelp
			// 
			this.labelHelp.Location = new System.Drawing.Point(16, 96);
			this.labelHelp.Name = "labelHelp";
			this.labelHelp.Size = new System.Drawing.Size(184, 16);
			this.labelHelp.TabIndex = 6;
			this.labelHelp.Text = "Help Window (100 to 10000)";
			// 
			// textBoxHelpWidth
			// 
			this.textBoxHelpWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxHelpWidth.Location = new System.Drawing.Point(208, 94);
			this.textBoxHelpWidth.Name = "textBoxHelpWidth";
			this.textBoxHelpWidth.Size = new System.Drawing.Size(72, 20);
			this.textBoxHelpWidth.TabIndex = 7;
			this.textBoxHelpWidth.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			this.textBoxHelpWidth.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConfigForm_KeyDown);
			// 
			// textBoxHelpHeight
			// 
			this.textBoxHelpHeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxHelpHeight.Location = new System.Drawing.Point(296, 94);
			this.textBoxHelpHeight.Name = "textBoxHelpHeight";
			this.textBoxHelpHeight.Size = new System.Drawing.Size(72, 20);
			this.textBoxHelpHeight.TabIndex = 8;
			this.textBoxHelpHeight.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			this.textBoxHelpHeight.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConfigForm_KeyDown);
			// 
			// labelHist
			// 
			this.labelHist.Location = new System.Drawing.Point(16, 128);
			this.labelHist.Name = "labelHist";
			this.labelHist.Size = new System.Drawing.Size(184, 16);
			this.labelHist.TabIndex = 9;
			this.labelHist.Text = "History Window (100 to 10000)";
			// 
			// textBoxHistWidth
			// 
			this.textBoxHistWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxHistWidth.Location = new System.Drawing.Point(208, 126);
			this.textBoxHistWidth.Name = "textBoxHistWidth";
			this.textBoxHistWidth.Size = new System.Drawing.Size(72, 20);
			this.textBoxHistWidth.TabIndex = 10;
			this.textBoxHistWidth.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			this.textBoxHistWidth.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConfigForm_KeyDown);
			// 
			// textBoxHistHeight
			// 
			this.textBoxHistHeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxHistHeight.Location = new System.Drawing.Point(296, 126);
			this.textBoxHistHeight.Name = "textBoxHistHeight";
			this.textBoxHistHeight.Size = new System.Drawing.Size(72, 20);
			this.textBoxHistHeight.TabIndex = 11;
			this.textBoxHistHeight.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			this.textBoxHistHeight.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConfigForm_KeyDown);
			// 
			// labelMaxCommands
			// 
			this.labelMaxCommands.Location = new System.Drawing.Point(16, 168);
			this.labelMaxCommands.Name = "labelMaxCommands";
			this.labelMaxCommands.Size = new System.Drawing.Size(184, 32);
			this.labelMaxCommands.TabIndex = 12;
			this.labelMaxCommands.Text = "Max Commands in History (1 to 100000)";
			// 
			// textBoxMaxCommands
			// 
			this.textBoxMaxCommands.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxMaxCommands.Location = new System.Drawing.Point(208, 166);
			this.textBoxMaxCommands.Name = "textBoxMaxCommands";
			this.textBoxMaxCommands.Size = new System.Drawing.Size(72, 20);
			this.textBoxMaxCommands.TabIndex = 13;
			this.textBoxMaxCommands.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			this.textBoxMaxCommands.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConfigForm_KeyDown);
			// 
			// labelPriority
			// 
			this.labelPriority.Location = new System.Drawing.Point(16, 208);
			this.labelPriority.Name = "labelPriority";
			this.labelPriority.Size = new System.Drawing.Size(184, 16);
			this.labelPriority.TabIndex = 14;
			this.labelPriority.Text = "Priority (-2 to 2)";
			// 
			// textBoxPriority
			// 
			this.textBoxPriority.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxPriority.Location = new System.Drawing.Point(208, 206);
			this.textBoxPriority.Name = "textBoxPriority";
			this.textBoxPriority.Size = new System.Drawing.Size(72, 20);
			this.textBoxPriority.TabIndex = 15;
			this.textBoxPriority.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			this.textBoxPriority.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConfigForm_KeyDown);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(112, 248);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 24);
			this.buttonOK.TabIndex = 16;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			this.buttonOK.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConfigForm_KeyDown);
			// 
			// buttonApply
			// 
			this.buttonApply.Location = new System.Drawing.Point(200, 248);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(72, 24);
			this.buttonApply.TabIndex = 17;
			this.buttonApply.Text = "Apply";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			this.buttonApply.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConfigForm_KeyDown);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(288, 248);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonCancel.TabIndex = 18;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			this.buttonCancel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConfigForm_KeyDown);
			// 
			// timerConfig
			// 
			this.timerConfig.Enabled = true;
			this.timerConfig.Interval = 500;
			this.timerConfig.Tick += new System.EventHandler(this.timerConfig_Tick);
			// 
			// ConfigForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(424, 288);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxPriority);
			this.Controls.Add(this.labelPriority);
			this.Controls.Add(this.textBoxMaxCommands);
			this.Controls.Add(this.labelMaxCommands);
			this.Controls.Add(this.textBoxHistHeight);
			this.Controls.Add(this.textBoxHistWidth);
			this.Controls.Add(this.labelHist);
			this.Controls.Add(this.textBoxHelpHeight);
			this.Controls.Add(this.textBoxHelpWidth);
			this.Controls.Add(this.labelHelp);
			this.Controls.Add(this.textBoxRunHeight);
			this.Controls.Add(this.textBoxRunWidth);
			this.Controls.Add(this.labelRun);
			this.Controls.Add(this.labelHeight);
			this.Controls.Add(this.labelWidth);
			this.Controls.Add(this.labelTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConfigForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "<App.Title> - Configuration";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ConfigForm_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConfigForm_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public void Config()
		{
			// Only one configuration window may be open; a second one disposes itself at once.
			if (Common.configUp)
			{
				Dispose(true);
				return;
			}
			// The flag is set only by the window that passed the check, so the rejected duplicate
			// leaves it alone and the open window still owns it.
			Common.configUp = true;
			this.Text = Global.title + " - Configuration";
			labelTitle.Text = Global.title + " Configuration";
			DisplayValues();
			textBoxRunWidth.Focus();
			textBoxRunWidth.SelectAll();
		}

		private void DisplayValues()
		{
			// The run window shows its present size, which dragging may have changed since
			// runWidth and runHeight were stored; the other windows show their stored sizes.
			textBoxRunWidth.Text = Global.objRunForm.Width.ToString();
			textBoxRunHeight.Text = Global.objRunForm.Height.ToString();
			textBoxHelpWidth.Text = RunForm.helpWidth.ToString();
			textBoxHelpHeight.Text = RunForm.helpHeight.ToString();
			textBoxHistWidth.Text = RunForm.histWidth.ToString();
			textBoxHistHeight.Text = RunForm.histHeight.ToString();
			textBoxMaxCommands.Text = Common.mComs.ToString();
			textBoxPriority.Text = Common.pri.ToString();
		}

		/// <summary>
		/// A whole number from lo to hi inclusive is shown bold; anything else, including empty
		/// text, in the regular font, as on the start-up screen.
		/// </summary>
		private static bool CheckBox(TextBox box, int lo, int hi)
		{
			bool ok = false;
			// Convert.ToInt32 is reached only when Global.IsInt32 accepts the text, so bad input
			// gives false instead of a conversion error.
			if (Global.IsInt32(box.Text))
			{
				int value = Convert.ToInt32(box.Text);
				// For example, 99 fails the size range 100 to 10000, while 3 fails the priority
				// range -2 to 2.
				ok = (lo <= value) && (value <= hi);
			}
			if (ok)
				box.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
			else
				box.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
			return ok;
		}

		private void textBox_TextChanged(object sender, System.EventArgs e)
		{
			// Every box is checked (not only the one that changed) so each keeps its own font,
			// and OK and Apply are enabled only when all values are in range.
			bool ok = CheckBox(textBoxRunWidth, minSize, maxSize);
			// The non-short-circuit &= makes every CheckBox run even after one fails. With && the
			// later boxes would keep a stale font.
			ok &= CheckBox(textBoxRunHeight, minSize, maxSize);
			ok &= CheckBox(textBoxHelpWidth, minSize, maxSize);
			ok &= CheckBox(textBoxHelpHeight, minSize, maxSize);
			ok &= CheckBox(textBoxHistWidth, minSize, maxSize);
			ok &= CheckBox(textBoxHistHeight, minSize, maxSize);
			ok &= CheckBox(textBoxMaxCommands, 1, maxCommands);
			ok &= CheckBox(textBoxPriority, -2, 2);
			// A single out-of-range box disables both buttons, so the unchecked conversions in
			// ApplyValues only run on values that passed.
			buttonOK.Enabled = ok;
			buttonApply.Enabled = ok;
		}

		private void ApplyValues()
		{
			// Only the values that differ from the present ones are applied, so an unchanged run
			// window is not re-centred and an unchanged history size is not reported.
			RunForm f = Global.objRunForm;
			int v;
			// Convert.ToInt32 is called without a guard here. It relies on textBox_TextChanged
			// having enabled the buttons only after every box held a whole number in range.
			v = Convert.ToInt32(textBoxRunWidth.Text);
			if (v != f.Width) f.SetRunWidth(v);
			v = Convert.ToInt32(textBoxRunHeight.Text);
			if (v != f.Height) f.SetRunHeight(v);
			// The help and history sizes are passed to their setters every time, changed or not.
			f.SetHelpWidth(Convert.ToInt32(textBoxHelpWidth.Text));
			f.SetHelpHeight(Convert.ToInt32(textBoxHelpHeight.Text));
			f.SetHistWidth(Convert.ToInt32(textBoxHistWidth.Text));
			f.SetHistHeight(Convert.ToInt32(textBoxHistHeight.Text));
			v = Convert.ToInt32(textBoxMaxCommands.Text);
			if (v != Common.mComs) Common.ReSizeHist(v);
			v = Convert.ToInt32(textBoxPriority.Text);
			if (v != Common.pri)
			{
				Common.SetPriority(v);
				// The priority display is refreshed only after SetPriority has run, so it shows
				// the new value.
				Common.DisplayPriority();
			}
		}

		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			ApplyValues();
			// Shows what took effect; the run window may not take a size it was given.
			DisplayValues();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// The values are applied before Dispose, while the text boxes still exist.
			ApplyValues();
			// The flag is cleared here as well as in ConfigForm_Closing, because Dispose(true) is
			// called directly and does not go through the Closing event.
			Common.configUp = false;
			Dispose(true);
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			Common.configUp = false;
			Dispose(true);
		}

		private void ConfigForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				Common.configUp = false;
				Dispose(true);
			}
		}

		private void ConfigForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// This covers a close through the title bar or system menu, which does not pass
			// through the button or key handlers.
			Common.configUp = false;
		}

		private void timerConfig_Tick(object sender, System.EventArgs e)
		{
			// Polls every 500 ms so this window closes once the main window is gone.
			if (!Global.runFormUp)
			{
				// The flag is released before disposing so that a later Config call is not
				// refused.
				Common.configUp = false;
				Dispose(true);
			}
		}
	}
}
