/*
 * Hosts a calculator's input box and read-only output box and publishes them through Global so
 * that other classes write results into them. Run must follow construction: it resets shared state
 * in Common and MultiID, sizes the command history, and may run the command line once. Commands
 * from Enter, F8, F4 or the Calculate button all pass through buttonCalculate_Click into
 * Calculate, which records history and runs Common.RunCalc. Common.running is a shared busy flag,
 * and abort, status and pause requests are only flags set on MultiID. On closing, the form
 * finishes the log, hides itself, and then either shows the startup form again or quits totally,
 * as tQuitFlag decides.
 */
namespace MyNamespace
{
using System;
using System.Drawing;
using System.ComponentModel;
using System.Configuration;
using System.Windows.Forms;
using System.IO;


public class RunForm : System.Windows.Forms.Form
  {
	/// <summary>
	/// Sizes are kept in statics so they outlive a single form: Dispose copies this form's size
	/// back into runWidth and runHeight, and the constructor reads them, so a new RunForm opens at
	/// the last size. The help and history sizes are only stored here, through the setters at the
	/// end.
	/// </summary>
	public static int helpHeight = 520;
	public static int helpWidth = 690;
	public static int histHeight = 525;
	public static int histWidth = 704;
	public static int runHeight = 564;
	public static int runWidth = 674;
        private System.Windows.Forms.Button buttonAbortCalc;
        private System.Windows.Forms.Button buttonCalculate;
        private System.Windows.Forms.Button buttonClearInput;
        private System.Windows.Forms.Button buttonClearLogFile;
        private System.Windows.Forms.Button buttonClearOutput;
        private System.Windows.Forms.Button buttonConfiguration;
        private System.Windows.Forms.Button buttonLog;
        private System.Windows.Forms.Button buttonPause;
        private System.Windows.Forms.Button buttonQuit;
        private System.Windows.Forms.Button buttonRestoreAll;
        private System.Windows.Forms.Button buttonRestoreInput;
        private System.Windows.Forms.Button buttonSaveAll;
        private System.Windows.Forms.Button buttonStatusOfCalc;
        private System.Windows.Forms.Label labelCtrlF11;
        private System.Windows.Forms.Label labelCtrlF9;
        private System.Windows.Forms.Label labelCtrlS;
        private System.Windows.Forms.Label labelCtrlZ;
        private System.Windows.Forms.Label labelEsc;
        private System.Windows.Forms.Label labelF11;
        private System.Windows.Forms.Label labelF12;
        private System.Windows.Forms.Label labelF2;
        private System.Windows.Forms.Label labelF5;
        private System.Windows.Forms.Label labelF6;
        private System.Windows.Forms.Label labelF7;
        private System.Windows.Forms.Label labelF8;
        private System.Windows.Forms.Label labelF9;
        private System.Windows.Forms.Label labelOvertype;
        private System.Windows.Forms.Label labelRunning;
        private System.Windows.Forms.MainMenu mainMenuRun;
        private System.Windows.Forms.MenuItem cbOnTop;
        private System.Windows.Forms.MenuItem menuItemAbout;
        private System.Windows.Forms.MenuItem menuItemExit;
        private System.Windows.Forms.MenuItem menuItemFile;
        private System.Windows.Forms.MenuItem menuItemHelp;
        private System.Windows.Forms.MenuItem menuItemHelpForm;
        private System.Windows.Forms.MenuItem menuItemPause;
        private System.Windows.Forms.MenuItem menuItemRestart;
        private System.Windows.Forms.MenuItem menuItemRestore;
        private System.Windows.Forms.MenuItem menuItemRestoreF3;
        private System.Windows.Forms.MenuItem menuItemRestoreF4;
        private System.Windows.Forms.RichTextBox richTextIn;
        private System.Windows.Forms.RichTextBox richTextOut;
        private System.ComponentModel.IContainer components;

	private System.Windows.Forms.Timer timerRun;


	/// <summary>
	/// When true at closing, memberFormClosing disposes the form and calls the startup form's
	/// TotalQuit; when false, it shows the startup form again. Run, Exit and TotalQuit set it true,
	/// and the Quit button sets it false.
	/// </summary>
	bool tQuitFlag;

/// <summary>
/// Set by Run. memberFormClosing calls through it, so Run must have been called before the form
/// closes.
/// </summary>
StartupForm objStartupForm;

/// <summary>
/// Flipped by the Insert key in FunctionKeys, which also updates labelOvertype to match.
/// </summary>
public bool overtype;

public RunForm()
{
// Required for Windows Form Designer support
InitializeComponent();


// We wish to work with the runTextIn and runTextOut objects from Global.cs, and devised code
// accordingly. But we didn't want to redesign RunForm.cs.

Global.runTextOut = richTextOut;
// The boxes are reached through Global, so that static members such as FocusBothUs and
// ClearOutput, and other classes, can use them without a form reference.
Global.runTextOut.Clear();

Global.runTextIn = richTextIn;
Global.runTextIn.Clear();

Global.objRunForm = this;

Width = runWidth;
Height = runHeight;

// Centralize window on desktop when first created
CenterToScreen();



}


/* DeskTop Run Form Code */

protected override void Dispose(bool disposing)
{
		 // The size is saved before the resources are released, so the next RunForm opens at this
		 // size.
		 runWidth = Width;
		 runHeight = Height;
// Release Resources
if (disposing)
if (components != null)
components.Dispose();
base.Dispose(disposing);

}


#region Windows Form Designer generated code
/// <summary>
/// Required method for Designer support - do not modify
/// the contents of this method with the code editor.
/// </summary>
private void InitializeComponent()
{
System.Configuration.AppSettingsReader configurationAppSettings =
				new System.Configuration.AppSettingsReader();
this.components = new System.ComponentModel.Container();
System.ComponentModel.ComponentResourceManager resources =
					new System.ComponentModel.ComponentResourceManager(typeof(RunForm));
this.richTextIn = new System.Windows.Forms.RichTextBox();
this.richTextOut = new System.Windows.Forms.RichTextBox();
this.mainMenuRun = new System.Windows.Forms.MainMenu(this.components);
this.menuItemFile = new System.Windows.Forms.MenuItem();
this.menuItemPause = new System.Windows.Forms.MenuItem();
this.menuItemRestart = new System.Windows.Forms.MenuItem();
this.menuItemExit = new System.Windows.Forms.MenuItem();
this.menuItemRestore = new System.Windows.Forms.MenuItem();
this.menuItemRestoreF3 = new System.Windows.Forms.MenuItem();
this.menuItemRestoreF4 = new System.Windows.Forms.MenuItem();
this.menuItemHelp = new System.Windows.Forms.MenuItem();
this.menuItemHelpForm = new System.Windows.Forms.MenuItem();
this.cbOnTop = new System.Windows.Forms.MenuItem();
this.menuItemAbout = new System.Windows.Forms.MenuItem();
this.buttonClearLogFile = new System.Windows.Forms.Button();
this.buttonLog = new System.Windows.Forms.Button();
this.buttonClearInput = new System.Windows.Forms.Button();
this.buttonClearOutput = new System.Windows.Forms.Button();
this.buttonSaveAll = new System.Windows.Forms.Button();
this.buttonPause = new System.Windows.Forms.Button();
this.buttonAbortCalc = new System.Windows.Forms.Button();
this.buttonStatusOfCalc = new System.Windows.Forms.Button();
this.buttonConfiguration = new System.Windows.Forms.Button();
this.buttonRestoreInput = new System.Windows.Forms.Button();
this.buttonCalculate = new System.Windows.Forms.Button();
this.buttonRestoreAll = new System.Windows.Forms.Button();
this.buttonQuit = new System.Windows.Forms.Button();
this.timerRun = new System.Windows.Forms.Timer(this.components);
this.labelRunning = new System.Windows.Forms.Label();
this.labelF5 = new System.Windows.Forms.Label();
this.labelF9 = new System.Windows.Forms.Label();
this.labelF12 = new System.Windows.Forms.Label();
this.labelEsc = new System.Windows.Forms.Label();
this.labelF6 = new System.Windows.Forms.Label();
this.labelF7 = new System.Windows.Forms.Label();
this.labelF8 = new System.Windows.Forms.Label();
this.labelF2 = new System.Windows.Forms.Label();
this.labelF11 = new System.Windows.Forms.Label();
this.labelCtrlF9 = new System.Windows.Forms.Label();
this.labelCtrlS = new System.Windows.Forms.Label();
this.labelCtrlZ = new System.Windows.Forms.Label();
this.labelOvertype = new System.Windows.Forms.Label();
this.labelCtrlF11 = new System.Windows.Forms.Label();
this.SuspendLayout();
//
// richTextIn
//
this.richTextIn.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.richTextIn.Location = new System.Drawing.Point(0, 88);
this.richTextIn.Name = "richTextIn";
this.richTextIn.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
this.richTextIn.Size = new System.Drawing.Size(664, 104);
this.richTextIn.TabIndex = 0;
this.richTextIn.Text = "";
this.richTextIn.KeyDown += new System.Windows.Forms.KeyEventHandler(this.richTextIn_KeyDown);
this.richTextIn.KeyUp += new System.Windows.Forms.KeyEventHandler(this.richTextIn_KeyUp);
this.richTextIn.TextChanged += new System.EventHandler(this.richTextIn_TextChanged);
//
// richTextOut
//
this.richTextOut.BackColor = System.Drawing.SystemColors.Window;
this.richTextOut.Cursor = System.Windows.Forms.Cursors.Arrow;
this.richTextOut.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.richTextOut.Location = new System.Drawing.Point(0, 192);
this.richTextOut.Name = "richTextOut";
this.richTextOut.ReadOnly = true;
this.richTextOut.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
this.richTextOut.Size = new System.Drawing.Size(664, 344);
this.richTextOut.TabIndex = 14;
this.richTextOut.Text = "";
this.richTextOut.KeyDown += new System.Windows.Forms.KeyEventHandler(this.richTextOut_KeyDown);
//
// mainMenuRun
//
this.mainMenuRun.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																																									this.menuItemFile,
																																									this.menuItemRestore,
																																									this.menuItemHelp});

this.menuItemFile.Index = 0;
this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																																						this.menuItemPause,
																																						this.menuItemRestart,
																																						this.menuItemExit});

this.menuItemFile.Text = " &File ";
this.menuItemPause.Index = 0;
this.menuItemPause.Text = "&Pause        F12";
this.menuItemPause.Click += new System.EventHandler(this.menuItemPause_Click);
//
// menuItemRestart
//
this.menuItemRestart.Index = 1;
this.menuItemRestart.Text = "&Restart      Ctrl+F2";
this.menuItemRestart.Click += new System.EventHandler(this.menuItemRestart_Click);
//
// menuItemExit
//
this.menuItemExit.Index = 2;
this.menuItemExit.Text = "E&xit";
this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
//
// menuItemRestore
//
this.menuItemRestore.Index = 1;
this.menuItemRestore.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																																								this.menuItemRestoreF3,
																																								this.menuItemRestoreF4});

this.menuItemRestore.Text = "Restore";
//
// menuItemRestoreF3
//
this.menuItemRestoreF3.Index = 0;
this.menuItemRestoreF3.Text = "Restore previous input command    F3";
this.menuItemRestoreF3.Click += new System.EventHandler(this.menuItemRestoreF3_Click);
//
// menuItemRestoreF4
//
this.menuItemRestoreF4.Index = 1;
this.menuItemRestoreF4.Text = "Accept previous input command      F4";
this.menuItemRestoreF4.Click += new System.EventHandler(this.menuItemRestoreF4_Click);
//
// menuItemHelp
//
this.menuItemHelp.Index = 2;
this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																																						this.menuItemHelpForm,
																																						this.cbOnTop,
																																						this.menuItemAbout});

this.menuItemHelp.Text = " &Help F1 ";
//
// menuItemHelpForm
//
this.menuItemHelpForm.Index = 0;
this.menuItemHelpForm.Text = "&Help Form        F1";
this.menuItemHelpForm.Click += new System.EventHandler(this.menuItemHelpForm_Click);
//
// cbOnTop
//
this.cbOnTop.Checked = ((bool)(configurationAppSettings.GetValue("cbOnTop.Checked", typeof(bool))));
this.TopMost = this.cbOnTop.Checked;
this.cbOnTop.Index = 1;
this.cbOnTop.Text = "On Top";
this.cbOnTop.Click += new System.EventHandler(this.cbOnTop_Click);
//
// menuItemAbout
//
this.menuItemAbout.Index = 2;
this.menuItemAbout.Text = "&About...";
this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
//
// buttonClearLogFile
//
this.buttonClearLogFile.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
this.buttonClearLogFile.Location = new System.Drawing.Point(16, 8);
this.buttonClearLogFile.Name = "buttonClearLogFile";
this.buttonClearLogFile.Size = new System.Drawing.Size(88, 23);
this.buttonClearLogFile.TabIndex = 4;
this.buttonClearLogFile.Text = "Clear Log File";
this.buttonClearLogFile.Click += new System.EventHandler(this.buttonClearLogFile_Click);
//
// buttonLog
//
this.buttonLog.Cursor = System.Windows.Forms.Cursors.Arrow;
this.buttonLog.Font = new System.Drawing.Font("Tahoma", 7.75F, System.Drawing.FontStyle.Bold);
this.buttonLog.Location = new System.Drawing.Point(112, 8);
this.buttonLog.Name = "buttonLog";
this.buttonLog.Size = new System.Drawing.Size(88, 23);
this.buttonLog.TabIndex = 5;
this.buttonLog.Text = "Logging Is Off";
this.buttonLog.Click += new System.EventHandler(this.buttonLog_Click);
//
// buttonClearInput
//
this.buttonClearInput.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.buttonClearInput.Location = new System.Drawing.Point(304, 8);
this.buttonClearInput.Name = "buttonClearInput";
this.buttonClearInput.Size = new System.Drawing.Size(88, 23);
this.buttonClearInput.TabIndex = 6;
this.buttonClearInput.Text = "Clear Input";
this.buttonClearInput.Click += new System.EventHandler(this.buttonClearInput_Click);
//
// buttonClearOutput
//
this.buttonClearOutput.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.buttonClearOutput.Location = new System.Drawing.Point(400, 8);
this.buttonClearOutput.Name = "buttonClearOutput";
this.buttonClearOutput.Size = new System.Drawing.Size(88, 23);
this.buttonClearOutput.TabIndex = 7;
this.buttonClearOutput.Text = "Clear Output";
this.buttonClearOutput.Click += new System.EventHandler(this.buttonClearOutput_Click);
//
// buttonSaveAll
//
this.buttonSaveAll.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.buttonSaveAll.Location = new System.Drawing.Point(496, 8);
this.buttonSaveAll.Name = "buttonSaveAll";
this.buttonSaveAll.Size = new System.Drawing.Size(88, 23);
this.buttonSaveAll.TabIndex = 8;
this.buttonSaveAll.Text = "Save All";
this.buttonSaveAll.Click += new System.EventHandler(this.buttonSaveAll_Click);
//
// buttonPause
//
this.buttonPause.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.buttonPause.Location = new System.Drawing.Point(592, 8);
this.buttonPause.Name = "buttonPause";
this.buttonPause.Size = new System.Drawing.Size(48, 23);
this.buttonPause.TabIndex = 9;
this.buttonPause.Text = "Pause";
this.buttonPause.Click += new System.EventHandler(this.buttonPause_Click);
//
// buttonAbortCalc
//
this.buttonAbortCalc.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.buttonAbortCalc.Location = new System.Drawing.Point(16, 48);
this.buttonAbortCalc.Name = "buttonAbortCalc";
this.buttonAbortCalc.Size = new System.Drawing.Size(88, 23);
this.buttonAbortCalc.TabIndex = 10;
this.buttonAbortCalc.Text = "Abort Calc.";
this.buttonAbortCalc.Click += new System.EventHandler(this.buttonAbortCalc_Click);
//
// buttonStatusOfCalc
//
this.buttonStatusOfCalc.Font = new System.Drawing.Font("Tahoma", 7.5F, System.Drawing.FontStyle.Bold);
this.buttonStatusOfCalc.Location = new System.Drawing.Point(112, 48);
this.buttonStatusOfCalc.Name = "buttonStatusOfCalc";
this.buttonStatusOfCalc.Size = new System.Drawing.Size(88, 23);
this.buttonStatusOfCalc.TabIndex = 11;
this.buttonStatusOfCalc.Text = "Status of Calc.";
this.buttonStatusOfCalc.Click += new System.EventHandler(this.buttonStatusOfCalc_Click);
//
// buttonConfiguration
//
this.buttonConfiguration.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
this.buttonConfiguration.Location = new System.Drawing.Point(208, 48);
this.buttonConfiguration.Name = "buttonConfiguration";
this.buttonConfiguration.Size = new System.Drawing.Size(88, 23);
this.buttonConfiguration.TabIndex = 12;
this.buttonConfiguration.Text = "Configuration";
this.buttonConfiguration.Click += new System.EventHandler(this.buttonConfiguration_Click);
//
// buttonRestoreInput
//
this.buttonRestoreInput.Font = new System.Drawing.Font("Tahoma", 7.75F, System.Drawing.FontStyle.Bold);
this.buttonRestoreInput.Location = new System.Drawing.Point(304, 48);
this.buttonRestoreInput.Name = "buttonRestoreInput";
this.buttonRestoreInput.Size = new System.Drawing.Size(88, 23);
this.buttonRestoreInput.TabIndex = 13;
this.buttonRestoreInput.Text = "Restore Input";
this.buttonRestoreInput.Click += new System.EventHandler(this.buttonRestoreInput_Click);
//
// buttonCalculate
//
this.buttonCalculate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.buttonCalculate.Location = new System.Drawing.Point(400, 48);
this.buttonCalculate.Name = "buttonCalculate";
this.buttonCalculate.Size = new System.Drawing.Size(88, 23);
this.buttonCalculate.TabIndex = 1;
this.buttonCalculate.Text = "Calculate";
this.buttonCalculate.Click += new System.EventHandler(this.buttonCalculate_Click);
//
// buttonRestoreAll
//
this.buttonRestoreAll.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.buttonRestoreAll.Location = new System.Drawing.Point(496, 48);
this.buttonRestoreAll.Name = "buttonRestoreAll";
this.buttonRestoreAll.Size = new System.Drawing.Size(88, 23);
this.buttonRestoreAll.TabIndex = 2;
this.buttonRestoreAll.Text = "Restore All";
this.buttonRestoreAll.Click += new System.EventHandler(this.buttonRestoreAll_Click);
//
// buttonQuit
//
this.buttonQuit.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.buttonQuit.Location = new System.Drawing.Point(592, 48);
this.buttonQuit.Name = "buttonQuit";
this.buttonQuit.Size = new System.Drawing.Size(48, 23);
this.buttonQuit.TabIndex = 3;
this.buttonQuit.Text = "Quit";
this.buttonQuit.Click += new System.EventHandler(this.buttonQuit_Click);
//
// timerRun
//
this.timerRun.Enabled = true;
this.timerRun.Interval = 1000;
this.timerRun.Tick += new System.EventHandler(this.timerRun_Tick);
//
// labelRunning
//
this.labelRunning.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.labelRunning.Location = new System.Drawing.Point(208, 8);
this.labelRunning.Name = "labelRunning";
this.labelRunning.Size = new System.Drawing.Size(96, 16);
this.labelRunning.TabIndex = 15;
this.labelRunning.Text = "**Running**";
//
// labelF5
//
this.labelF5.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.labelF5.Location = new System.Drawing.Point(144, 72);
this.labelF5.Name = "labelF5";
this.labelF5.Size = new System.Drawing.Size(16, 16);
this.labelF5.TabIndex = 16;
this.labelF5.Text = "F5";
//
// labelF9
//
this.labelF9.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.labelF9.Location = new System.Drawing.Point(144, 32);
this.labelF9.Name = "labelF9";
this.labelF9.Size = new System.Drawing.Size(24, 16);
this.labelF9.TabIndex = 17;
this.labelF9.Text = "F9";
//
// labelF12
//
this.labelF12.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.labelF12.Location = new System.Drawing.Point(608, 32);
this.labelF12.Name = "labelF12";
this.labelF12.Size = new System.Drawing.Size(24, 16);
this.labelF12.TabIndex = 18;
this.labelF12.Text = "F12";
//
// labelEsc
//
this.labelEsc.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.labelEsc.Location = new System.Drawing.Point(48, 72);
this.labelEsc.Name = "labelEsc";
this.labelEsc.Size = new System.Drawing.Size(24, 16);
this.labelEsc.TabIndex = 19;
this.labelEsc.Text = "Esc";
//
// labelF6
//
this.labelF6.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.labelF6.Location = new System.Drawing.Point(240, 72);
this.labelF6.Name = "labelF6";
this.labelF6.Size = new System.Drawing.Size(24, 16);
this.labelF6.TabIndex = 20;
this.labelF6.Text = "F6";
//
// labelF7
//
this.labelF7.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.labelF7.Location = new System.Drawing.Point(336, 72);
this.labelF7.Name = "labelF7";
this.labelF7.Size = new System.Drawing.Size(24, 16);
this.labelF7.TabIndex = 21;
this.labelF7.Text = "F7";
//
// labelF8
//
this.labelF8.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.labelF8.Location = new System.Drawing.Point(432, 72);
this.labelF8.Name = "labelF8";
this.labelF8.Size = new System.Drawing.Size(24, 16);
this.labelF8.TabIndex = 22;
this.labelF8.Text = "F8";
//
// labelF2
//
this.labelF2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.labelF2.Location = new System.Drawing.Point(608, 72);
this.labelF2.Name = "labelF2";
this.labelF2.Size = new System.Drawing.Size(24, 16);
this.labelF2.TabIndex = 23;
this.labelF2.Text = "F2";
//
// labelF11
//
this.labelF11.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.labelF11.Location = new System.Drawing.Point(432, 32);
this.labelF11.Name = "labelF11";
this.labelF11.Size = new System.Drawing.Size(33, 16);
this.labelF11.TabIndex = 25;
this.labelF11.Text = "F11";
//
// labelCtrlF9
//
this.labelCtrlF9.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.labelCtrlF9.Location = new System.Drawing.Point(40, 32);
this.labelCtrlF9.Name = "labelCtrlF9";
this.labelCtrlF9.Size = new System.Drawing.Size(40, 16);
this.labelCtrlF9.TabIndex = 26;
this.labelCtrlF9.Text = "Ctrl+F9";
//
// labelCtrlS
//
this.labelCtrlS.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.labelCtrlS.Location = new System.Drawing.Point(520, 32);
this.labelCtrlS.Name = "labelCtrlS";
this.labelCtrlS.Size = new System.Drawing.Size(40, 16);
this.labelCtrlS.TabIndex = 27;
this.labelCtrlS.Text = "Ctrl+S";
//
// labelCtrlZ
//
this.labelCtrlZ.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.labelCtrlZ.Location = new System.Drawing.Point(520, 72);
this.labelCtrlZ.Name = "labelCtrlZ";
this.labelCtrlZ.Size = new System.Drawing.Size(32, 16);
this.labelCtrlZ.TabIndex = 28;
this.labelCtrlZ.Text = "Ctrl+O";
//
// labelOvertype
//
this.labelOvertype.Location = new System.Drawing.Point(216, 32);
this.labelOvertype.Name = "labelOvertype";
this.labelOvertype.Size = new System.Drawing.Size(72, 16);
this.labelOvertype.TabIndex = 29;
this.labelOvertype.Text = "Overtype Off";
//
// labelCtrlF11
//
this.labelCtrlF11.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
this.labelCtrlF11.Location = new System.Drawing.Point(323, 31);
this.labelCtrlF11.Name = "labelCtrlF11";
this.labelCtrlF11.Size = new System.Drawing.Size(49, 16);
this.labelCtrlF11.TabIndex = 30;
this.labelCtrlF11.Text = "Ctrl+F11";
//
// RunForm
//
this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
this.ClientSize = new System.Drawing.Size(666, 509);
this.Controls.Add(this.labelCtrlF11);
this.Controls.Add(this.labelOvertype);
this.Controls.Add(this.labelCtrlZ);
this.Controls.Add(this.labelCtrlS);
this.Controls.Add(this.labelCtrlF9);
this.Controls.Add(this.labelF11);
this.Controls.Add(this.labelF2);
this.Controls.Add(this.labelF8);
this.Controls.Add(this.labelF7);
this.Controls.Add(this.labelF6);
this.Controls.Add(this.labelEsc);
this.Controls.Add(this.labelF12);
this.Controls.Add(this.labelF9);
this.Controls.Add(this.labelF5);
this.Controls.Add(this.labelRunning);
this.Controls.Add(this.buttonQuit);
this.Controls.Add(this.buttonRestoreAll);
this.Controls.Add(this.buttonCalculate);
this.Controls.Add(this.buttonRestoreInput);
this.Controls.Add(this.buttonConfiguration);
this.Controls.Add(this.buttonStatusOfCalc);
this.Controls.Add(this.buttonAbortCalc);
this.Controls.Add(this.buttonPause);
this.Controls.Add(this.buttonSaveAll);
this.Controls.Add(this.buttonClearOutput);
this.Controls.Add(this.buttonClearInput);
this.Controls.Add(this.buttonLog);
this.Controls.Add(this.buttonClearLogFile);
this.Controls.Add(this.richTextOut);
this.Controls.Add(this.richTextIn);
this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
this.Menu = this.mainMenuRun;
this.Name = "RunForm";
this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
this.Text = "<App.Title> - Run";
this.Closing += new System.ComponentModel.CancelEventHandler(this.memberFormClosing);
this.Resize += new System.EventHandler(this.RunForm_Resize);
this.ResumeLayout(false);

}
#endregion

		 public void Run(int iMaxDigits, int iMComs, StartupForm callerForm)
		 {
		 	 // Only one run form may be active. A second instance created while Global.runFormUp
		 	 // is set disposes itself and returns without showing.
		 	 if (Global.runFormUp)
		  {
		   Dispose(true);
		   return;
		  }

	 	Common.tExitFlag = false;
	  // With this left true, closing the window any way other than the Quit button ends the whole
	  // program.
	  tQuitFlag = true;

		Global.runFormUp = true;
		Global.programURL = "http://www.calcprogram.example/Calc/";


		this.Show();		// Open the Run Form
		this.Text = Global.title + " - Run";


		objStartupForm = callerForm;

		labelRunning.Text = "**Running**";


		// Defaults are filled in only when a value is still unset, so the paths and filter chosen
		// in an earlier run are kept.
		if (Common.homeDir == null) Common.homeDir = Environment.CurrentDirectory.ToString();
        if (Common.selectPath == null) Common.selectPath = Common.homeDir;
        if (Common.selectFile == null) Common.selectFile = "";
        if (Common.selectFilter == 0) Common.selectFilter = 1;

		Common.cComs = 0;
		Common.mComs = iMComs;
		// History is indexed from 1: GetParms writes index 1, and the PageUp/PageDown code keeps
		// the index at 1 or above. With iMComs = 50 the arrays have indices 0..50 and entries
		// 1..50 are used.
		Common.comHL = new String[Common.mComs + 1];
		Common.comPF = new String[Common.mComs + 1];
		Common.logFile = "";
		Common.histFile = Global.pName + "Hist.txt";
		Common.histBak = Global.pName + "Hist.Bak";
		MultiID.abortCalc = false;
		MultiID.logg = false;
		MultiID.outS = Global.runTextOut;
		Common.inS = Global.runTextIn;
		Common.runCmdLog = buttonLog;
		Global.runTextOut.Clear();

		Global.runTextIn.Text = "InputText: ";
		// The caret is placed after the prompt, so typing continues after it.
		Global.runTextIn.SelectionStart = Global.runTextIn.Text.Length;
		MultiID.nL = Environment.NewLine;
		MultiID.nL2 = MultiID.nL + MultiID.nL;



		ClearOutput();
		Calc objCalc = new Calc(iMaxDigits);

		// Global.parmsDone is set inside GetParms, so the command line runs for the first run form
		// only, not for one reopened later.
		if (Global.command != "" && !Global.parmsDone) {
			MultiID.WriteTLn2("Command line was: " + Global.command);
			String st;
			GetParms(out st);
			// A run-time error is reported and undone as in buttonCalculate_Click.
			try { Calculate(ref st); }
			catch (System.SystemException exc) { ReportRunTimeError(exc); }
		} /* End if */

		// Whether or not a command-line calculation ran, Run ends idle, with the running label
		// cleared.
		Common.running = false;
		labelRunning.Text = "";

		Common.DoubleSpace();
		richTextIn.Focus();

    }

    private void buttonCalculate_Click(System.Object sender, System.EventArgs e)
    {
        buttonCalculate_Click();
    }

    private void buttonCalculate_Click()
    {
        // The loop runs only when no calculation is active; if Common.running is already true, the
        // click does nothing. After a SystemException the state is reset and the loop repeats on
        // whatever the input now holds. It was cleared before Calculate, so unless something was
        // typed during the run it is empty and the loop ends without calculating again.
        while (!Common.running)
        {
            try
            {
                Global.runTextIn.Focus();
                // The text is read and trimmed, and the box is cleared before Calculate, so the
                // box is empty during the run. Input made only of whitespace is dropped and never
                // enters the history.
                String st = Global.runTextIn.Text;
                st = st.Trim();
                ClearInput();
                if (!st.Equals(""))
                {
                    Calculate(ref st);
                }
            }
            catch (System.SystemException exc)
            {
                ReportRunTimeError(exc);
                continue;
            } // End try
            // Reached only when no exception was thrown, so a successful pass ends the loop.
            break;
        } // End while
    }

    /// <summary>
    /// Shows a run-time error from Calculate and undoes the run's state: abort, buttons back on,
    /// running off, temporaries cleaned up.
    /// </summary>
    private void ReportRunTimeError(System.SystemException exc)
    {
        // GetTotalMemory(false) reports the managed heap size without forcing a collection, which
        // keeps the report cheap.
        long memoryUsed = System.GC.GetTotalMemory(false);
        string errMsg = exc.Message + ", Memory used = " + memoryUsed;
        System.Windows.Forms.MessageBox.Show("Calc: Run-time error\n" + errMsg, Global.title,
            MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);

        // Once muAbort is set, memberFormClosing skips its running check, so a later close is not
        // blocked.
        MultiID.muAbort = true;
        labelRunning.Text = "";
        Common.running = false;
        buttonSaveAll.Enabled = true;
        buttonRestoreAll.Enabled = true;
        menuItemRestart.Enabled = true;
        Calc.Cleanup();
    }

    /// <summary>
    /// The command enters history before it runs, so a command that fails can still be recalled.
    /// Save All, Restore All and Restart stay disabled while RunCalc runs, and the lines after it
    /// run only when it returns. If it throws, the caller's ReportRunTimeError restores the same
    /// state.
    /// </summary>
    public void Calculate(ref String st)
    {
        Common.AddCom(st, " ");		// Add to command history
        buttonSaveAll.Enabled = false;
        buttonRestoreAll.Enabled = false;
        menuItemRestart.Enabled = false;
        Common.running = true;
        // The status requests are cleared, so a request made during an earlier run does not fire
        // at the start of this one.
        MultiID.statReq = false;
        MultiID.statReq2 = false;
        MultiID.statReq3 = false;
        labelRunning.Text = "**Running**";
        Common.RunCalc(st);
        labelRunning.Text = "";
        Common.running = false;
        buttonSaveAll.Enabled = true;
        buttonRestoreAll.Enabled = true;
        menuItemRestart.Enabled = true;
        FocusBothUs();
    }



		// Move the output caret to its end, then focus back on the input
		public static void FocusBothUs() {
		    // Putting the caret at the end and focusing the output box scrolls it to the latest
		    // text. Focus then goes back to the input.
		    Global.runTextOut.Select(Global.runTextOut.Text.Length, 0); // At Output end
		    Global.runTextOut.Focus();
			Global.runTextIn.Focus(); // Back to input
		}

		/// <summary>
		/// Turns the raw command line into the first history entry. A leading quoted path becomes a
		/// ChDir(...) command, and a leading file name accepted by Calc.GetFName goes in front of
		/// the remaining arguments. Example: "C:\dir\" args gives ChDir("C:\dir\") args.
		/// </summary>
		private static void GetParms(out String st)
    {
        String CurtPath = "";
        String CurtFile = "";
        st = "";
        if (Global.parmsDone) return; // Run only once (here), if RunForm closed.
        Global.parmsDone = true;
        st = Global.command;
        Common.DelTabs(ref st);
        // The search starts at index 1, so a quote at index 0 is not taken as the closing quote.
        int QPos = st.IndexOf('\"', 1);
        int p;  // integer position of last slash;
        if (!st.Equals("") && st[0] == '\"')
        { // First Special Actions
            if (QPos < 0) return;	// No closing quote.
            // The search runs backward from the closing quote, so only a backslash inside the
            // quotes counts.
            p = st.LastIndexOf('\\', QPos); // Find last slash inside the quotes.
            if (p > 0)
            { // Got one
                // Substring(0, p + 1) keeps the opening quote and the final backslash, and a
                // closing quote is added. For "C:\dir\" x, QPos = 8 and p = 7, so CurtPath is
                // ChDir("C:\dir\") and st becomes x.
                CurtPath = "ChDir(" + st.Substring(0, p + 1) + "\")";
                Common.ReplaceAt(ref st, QPos, ' '); // CurtPath done
                st = st.Substring(p + 1).Trim(' ');
            }
            else
            {
                // Without a backslash, the quoted text is tried as a file name. It is taken out of
                // st only if Calc.GetFName accepts it.
                CurtFile = st.Substring(1, QPos - 1).Trim(' ');
                if (Calc.GetFName(ref CurtFile))
                {
                    st = st.Substring(QPos + 1).TrimStart(' ');
                } // End If
            } // End If
        } // End If
        //
        if (CurtFile.Equals(""))
        {	// No File yet
            // When no file came from quotes, the first space-separated word is tried instead; for
            // input with no space, the whole string is used.
            QPos = st.IndexOf(' ');	    // Find first space
            if (QPos < 0) QPos = st.Length;
            CurtFile = st.Substring(0, QPos);
            if (Calc.GetFName(ref CurtFile)) Common.DelNPBls(ref st, QPos);
        } // End if
        // The command is assembled as path, file, then the rest. The TrimStart calls drop the
        // spaces left when CurtPath or CurtFile is empty.
        st = CurtPath  // First file name
            + " "
            + (CurtFile + " "
            + st).TrimStart(' ');
        st = st.TrimStart(' ');	// Remove leading spaces
        if (!st.Equals(""))
        {
            // The result becomes history entry 1 with cComs = 1, so F3 and PageUp can recall the
            // command line.
            Common.comHL[1] = st;
            Common.comPF[1] = " ";
            Common.cComs = 1;
        }
	}


		private static void ClearInput() {
			// Clear Input Text Window
			Global.runTextIn.Text = "";
		}// End Sub

		public static void ClearOutput() {
			// Clear output Text Window
			DateTimePicker objDate = new DateTimePicker();
			String date;
			date = objDate.Value.ToString();
			Common.DoubleSpace();
      		Global.runTextOut.Text = "";
			MultiID.WriteLn2("Output Screen: Cleared " + date);
			MultiID.WriteLn(Global.runTextOut, (StreamWriter)null, Global.title + ", " + Global.version);
			if (Global.system != "") MultiID.WriteLn("Run on: " + Global.system);
			MultiID.WriteLn(); // Insert empty line
			Global.runTextIn.Focus();
	}

		public static void HelpForm() {
	  // A new help window opens only while Global.helpUp is below 3; the counter is not changed
	  // here.
	  if (Global.helpUp < 3) {
		  HelpForm objFormHelp = new HelpForm();

		  Global.runTextIn.Focus();
		  objFormHelp.Show();
		  objFormHelp.Help();
		  }
		}


		private void buttonAbortCalc_Click(System.Object sender, System.EventArgs e) {
			if (Common.running) {
		    // This only sets a request flag. Nothing here stops the calculation, and the click has
		    // no effect when idle.
		    MultiID.abortCalc = true; // Trigger abort exit
		  }
			Global.runTextIn.Focus();
		}

		private void buttonClearLogFile_Click(System.Object sender, System.EventArgs e) {
			Common.ClearLog();
			SetLogCaption();
			FocusBothUs();
		}

		private void buttonClearInput_Click(System.Object sender, System.EventArgs e) {
		  // Clear input text
      Global.runTextIn.Text = "";
		  Global.runTextIn.Focus();
		}

		private void buttonClearOutput_Click(System.Object sender, System.EventArgs e) {
		  ClearOutput();
		}

		private void buttonLog_Click(System.Object sender, System.EventArgs e) {
		  Common.ToggleLogg();
			FocusBothUs();
		}

		private void buttonPause_Click(System.Object sender, System.EventArgs e) {
		  WaitForPause();
		}

		private void buttonQuit_Click(System.Object sender, System.EventArgs e) {
			// False makes the coming close return to the startup form instead of ending the
			// program.
			tQuitFlag = false;
			Close();
		}

		private void buttonConfiguration_Click(System.Object sender, System.EventArgs e) {
		  // Only one configuration form is opened at a time.
		  if (Common.configUp) return;
			// Setup form showing
		  ConfigForm objFormConfig = new ConfigForm();
		  Global.runTextIn.Focus();
		  objFormConfig.Show();
		  objFormConfig.Config();
		}

		private void buttonRestoreAll_Click(System.Object sender, System.EventArgs e)
    { // Restore input, output
			// Common.running is the busy guard. It stays true, and both buttons stay disabled,
			// while ChkResSav runs, so a save and a restore cannot overlap. Save All makes the
			// same call with 2.
			if (Common.running) return;

		  Common.DoubleSpace();

		  Common.running = true;
		  buttonRestoreAll.Enabled = false;
		  buttonSaveAll.Enabled = false;

		  Calc.ChkResSav(1, "");

		  buttonRestoreAll.Enabled = true;
		  buttonSaveAll.Enabled = true;
		  Common.running = false;
		  FocusBothUs();
		}

		private void buttonRestoreInput_Click(System.Object sender, System.EventArgs e) {
		  if (Common.historyUp) return;
		  HistoryForm objFormHistory = new HistoryForm();
		  Global.runTextIn.Focus();
		  objFormHistory.Show();
		  objFormHistory.History();
		}


		private void buttonSaveAll_Click(System.Object sender, System.EventArgs e) {
		  Common.DoubleSpace();

		  if (Common.running) return;
		  Common.running = true;
			buttonRestoreAll.Enabled = false;
		  buttonSaveAll.Enabled = false;
		  Calc.ChkResSav(2, "");
		  buttonRestoreAll.Enabled = true;
		  buttonSaveAll.Enabled = true;
		  Common.running = false;
		  FocusBothUs();
		}

		private void buttonStatusOfCalc_Click(System.Object sender, System.EventArgs e) {
		  // Display Statistics for current calculation.
		  if (Common.running) {
	    // The three status flags are set only during a run; Calculate clears them when a new run
	    // starts.
	    MultiID.statReq = true;
	    MultiID.statReq2 = true;
	    MultiID.statReq3 = true;
	  }
			FocusBothUs();
		}


		// Menu options
		private void menuItemAbout_Click(System.Object sender, System.EventArgs e) {
			// About
			try {
				AboutForm objForm = new AboutForm();
				// ShowDialog blocks until the About box closes. The form is disposed only when the
				// result is Cancel, and any exception goes to the console only.
				objForm.ShowDialog();
				if (objForm.DialogResult == DialogResult.Cancel) {
					objForm.Dispose(); // End dialog if "Cancel"
				}
			} catch (System.Exception exc) {
				System.Console.WriteLine(exc.Message.ToString()); // Display on console
			}
		}

		private void menuItemExit_Click(System.Object sender, System.EventArgs e) {
			tQuitFlag = true;
			Close();
		}

		private void menuItemHelpForm_Click(System.Object sender, System.EventArgs e) {
			 Common.DoubleSpace(); // Show a Help Form
			 HelpForm();
		}

		private void menuItemPause_Click(System.Object sender, System.EventArgs e) {
			 WaitForPause();
		}

		private void menuItemRestart_Click(System.Object sender, System.EventArgs e) {
			if (Common.running) return;
			// Running is held true while the output is cleared and a new Calc is built. Unlike
			// Run, the Calc constructor gets no digit count here.
			Common.running = true;
		  ClearOutput();
		  Calc objCalc = new Calc();
		  Common.running = false;
		}

	public void SetLogCaption() {
			if (MultiID.logg) {
	    // The caption is set only when it differs from the wanted text, so calls repeated with no
	    // change leave the button untouched.
	    if (!buttonLog.Text.Equals("Logging Is On")) {
	    	 buttonLog.Text = "Logging Is On";
	    }
			} else { // Not Is On
             if (!buttonLog.Text.Equals("Logging Is Off")) {
                    buttonLog.Text = "Logging Is Off";
                 }
			}
  	}

		private void timerRun_Tick(System.Object sender, System.EventArgs e) {
		  // The timer fires every 1000 ms from form creation. Common.tQuitReq is a request set
		  // elsewhere, and it is handled here on the form's thread.
		  if (Common.tQuitReq) {
			  Common.tQuitReq = false;
			  TotalQuit();
			  return; // DoEvents below would swallow the quit message of a total quit
		  }
			// Pumps pending window messages on each tick.
			System.Windows.Forms.Application.DoEvents();
		}

		private void FunctionKeys(Object sender, System.Windows.Forms.KeyEventArgs e)
    {

            // Shared key dispatcher for both text boxes. Modifiers are compared with ==
            // Keys.Control, so only Ctrl alone counts: Ctrl+Shift+F2 gives Keys.Control |
            // Keys.Shift, the test fails, and the key acts as plain F2.
            if (e.KeyCode == System.Windows.Forms.Keys.Insert)
            {
			  overtype = !overtype;
		    if (overtype) {
                labelOvertype.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
                labelOvertype.Text = "Overtype On";
			    } else {
				labelOvertype.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
				labelOvertype.Text = "Overtype Off";
			  }
		    } else if (e.KeyCode == System.Windows.Forms.Keys.F1) {
			   HelpForm();
		    } else if (e.KeyCode == System.Windows.Forms.Keys.F2) {
			     // Plain F2 asks for a total quit, and Ctrl+F2 restarts, as the Restart menu item
			     // does.
			     if (!(System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)) {
                TotalQuit();
            }
            else
            {
                menuItemRestart_Click(sender, e);
            }
		} else if (e.KeyCode == System.Windows.Forms.Keys.F3) {
			   RestoreF3();
		} else if (e.KeyCode == System.Windows.Forms.Keys.F4) {
			   RestoreF4();
		} else if (e.KeyCode == System.Windows.Forms.Keys.F5) {
			   buttonStatusOfCalc_Click(sender, e);
		} else if (e.KeyCode == System.Windows.Forms.Keys.F6) {
			   buttonConfiguration_Click(sender, e);
		} else if (e.KeyCode == System.Windows.Forms.Keys.F7) {
			   buttonRestoreInput_Click(sender, e);
		} else if (e.KeyCode == System.Windows.Forms.Keys.F8) {
			   buttonCalculate_Click();
		} else if (e.KeyCode == System.Windows.Forms.Keys.F9) {
			   if (!(System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)) {
                buttonLog_Click(sender, e);
            }
            else
            {
                buttonClearLogFile_Click(sender, e);
            }
		} else if (e.KeyCode == System.Windows.Forms.Keys.F11) {
			  if (!(System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)) {
                buttonClearOutput_Click(sender, e);
            }
            else
            {
                buttonClearInput_Click(sender, e);
            }
		} else if (e.KeyCode == System.Windows.Forms.Keys.F12) {
			   buttonPause_Click(sender, e);
		} else if (e.KeyCode == System.Windows.Forms.Keys.O) {
			    // Ctrl+O restores everything; O pressed without Ctrl does nothing here.
			    if ((System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)) {

					buttonRestoreAll_Click(sender, e);
				}
		} else if (e.KeyCode == System.Windows.Forms.Keys.S) {
			    if ((System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)) {
					buttonSaveAll_Click(sender, e);
				}
		} else if (e.KeyCode == System.Windows.Forms.Keys.Escape) {
			   // Escape requests an abort while running; when idle, it clears the input instead.
			   if (Common.running) {
				MultiID.abortCalc = true;
			  	Global.runTextIn.Focus();
			  } else {
			    ClearInput();
			  } // End If
		  	} // End If

		} // End Sub


		private void richTextIn_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
			// After PageUp or PageDown replaces the text, the caret is moved to its end.
			if (e.KeyCode == System.Windows.Forms.Keys.PageUp || e.KeyCode == System.Windows.Forms.Keys.PageDown) {
				Global.runTextIn.Select(Global.runTextIn.Text.Length, 0);
			}
		} // End Sub

		private void richTextIn_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if (e.KeyCode == System.Windows.Forms.Keys.PageUp) {
				// PageUp moves to a newer entry, but never past cComs, the newest. PageDown moves
				// to an older one, and the Max below keeps the index at 1 or above. With cComs = 0
				// the index still becomes 1, but the text is not replaced.
				Common.iComs = Math.Min(Common.iComs + 1, Common.cComs);
			// Only PageUp is marked handled, so the box itself does not act on the key.
			e.Handled = true;
			} else if (e.KeyCode == System.Windows.Forms.Keys.PageDown) {
				// Example with cComs = 3: from iComs = 3, PageDown shows comHL[2]. From iComs = 1
				// it computes 0, which the Max below turns back into 1.
				Common.iComs = Math.Min(Common.iComs - 1, Common.cComs);
		} else {
			  // Other keys go to the function-key dispatcher and return, so the history code below
			  // does not run.
			  FunctionKeys(sender, e);
			  return;
		} // End If
		Common.iComs = Math.Max(Common.iComs, 1);	// Fix bounds
		if (Common.cComs > 0) {
			Global.runTextIn.Text = Common.comHL[Common.iComs];
		}
	} // End Sub

		private void richTextOut_KeyDown (System.Object sender, System.Windows.Forms.KeyEventArgs e) {
			FunctionKeys(sender, e);
	} // End Sub

		private void richTextIn_TextChanged(System.Object sender, System.EventArgs e) {
			// If last character in Input Text was a newline, then Calculate
			String st = Global.runTextIn.Text;
			String tex;
			int len;	// length
			// The do/while(false) only gives break a way out. Trim(' ') removes spaces only. A
			// trailing newline triggers a calculation, unless the character before it is '-' or
			// '+', which lets a line continue: "2+\n" waits, while "2+3\n" calculates.
			do {
		      tex = st.Trim(' ');
		      len = tex.Length;
		      if ( len > 0 && tex[len-1] == '\n' ) {
		      	  if (len > 1) { // Check for hyphen just before
		      	  	if (tex[len-2] == '-' || tex[len-2] == '+') break;
		      	  } // End If
				  // buttonCalculate_Click clears the box, which raises this event again with empty
				  // text, and that call does nothing.
				  buttonCalculate_Click();
				  break;
		      } // End If
			} while (false);

    }

    public void TotalQuit()
    {
        // While running, a total quit only requests an abort, and the form stays open. A later
        // quit, when idle, reaches the other branches.
        if (Common.running)
        {
            MultiID.abortCalc = true; // Cleans up Calc
        }
        else if (Common.tExitFlag)
        {
            // With Common.tExitFlag set, the program closes without asking for confirmation.
            tQuitFlag = true;
            Close();
        }
        else
        {
            DialogResult result = System.Windows.Forms.MessageBox.Show("Do you wish to totally Quit " + Global.pName + "?     \n\nTo Quit select OK or Hit Enter\n\nTo Cancel Quit select Cancel or\n      Hit the ESC key\n", Global.title,
                MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);
            // Cancel leaves the form open; either way, focus returns to the input.
            if (result == DialogResult.OK)
            {
                tQuitFlag = true;
                Close();
            } // End If
            Global.runTextIn.Focus();
        } // End If
    } // End Sub

    public void WaitForPause()
    {
        buttonPause.Text = "OK";
        // The message box is modal. The time it stays open is added to MultiID.time0, so elapsed
        // time counted from time0 leaves out the pause: a 5-second pause moves time0 5 seconds
        // later.
        double t0 = MultiID.TimerF();
        System.Windows.Forms.MessageBox.Show(Global.pName + " is Paused. OK to Resume?", Global.title,
            MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
        buttonPause.Text = "Pause";
        double deltaT = MultiID.TimerF() - t0;
        MultiID.time0 += deltaT;	// Correct paused time from elapsed time accum.
        Global.runTextIn.Focus();
    }

    private void RunForm_Resize(Object sender, System.EventArgs e)
    {
        // user has resized form 'RunForm'
        //fixup control sizes and positions
        int inputTop = buttonQuit.Top + buttonQuit.Height + 18;	// line below sixth row
        // The input box sits 18 px below the Quit button. With Top 48 and Height 23, inputTop is
        // 89, so the output starts at 189, and with a client height of 509 it is 509 - 89 - 98 - 3
        // = 319 high.
        int inputHeight = 98;	// 4 lines
        richTextIn.SetBounds(1, inputTop, ClientRectangle.Width - 2, inputHeight);
        richTextOut.SetBounds(1, inputTop + inputHeight + 2, ClientRectangle.Width - 2, ClientRectangle.Height - inputTop - inputHeight - 3);
    }



		private void memberFormClosing(Object sender, System.ComponentModel.CancelEventArgs e) {
			// Check if Run was aborted
			if (!MultiID.muAbort) {
				MultiID.muAbort = true;
				if (Common.running) {
			    MultiID.WriteSLn("When **Running**, select Quit twice to quit");
		        Global.runTextIn.Focus();
				e.Cancel = true;
				return;
		    } // End If
		  }

		// An open log gets a closing line with a timestamp, and is then closed and marked off, so
		// it is not written again.
		if (MultiID.logg) {
			DateTimePicker objDate = new DateTimePicker();
			String date;
			date = objDate.Value.ToString();
		    MultiID.WriteLn("Log file \"" + Common.logFile + "\" Closed " +  date);
		    MultiID.WriteLn((RichTextBox)null, MultiID.outL); // Close log file
		    MultiID.outL.Close();
		    MultiID.logg = false;
		  }

		// Hide rather than close the form
		this.Hide();
		// Clearing runFormUp lets Run accept the next RunForm instance.
		Global.runFormUp = false;

		// If total exit, exit and ignore Run state
		if (tQuitFlag) {
		  // For a total quit, this form is disposed before the startup form's TotalQuit runs.
		  Dispose(true); // Release form resources.
      	  objStartupForm.TotalQuit();
		} else { // Display Startup Form
		   objStartupForm.Show();
		}
	}

	private void RestoreF3() {
	  // The newest history entry goes into the input, with the caret at its end. iComs is reset to
	  // the newest entry, so PageDown then steps to older entries. Nothing happens when the
	  // history is empty.
	  if (Common.cComs > 0) {
	     Global.runTextIn.SelectionStart = 0;
         Global.runTextIn.Text = Common.comHL[Common.cComs];
	     Global.runTextIn.SelectionStart = Common.comHL[Common.cComs].Length;
	     Common.iComs = Common.cComs;
	     Global.runTextIn.Focus();
	  }
	}

	private void RestoreF4() {
	  // Like RestoreF3, except that the recalled command runs at once and iComs is not reset.
	  if (Common.cComs > 0) {
	     Global.runTextIn.SelectionStart = 0;
         Global.runTextIn.Text = Common.comHL[Common.cComs];
	     Global.runTextIn.SelectionStart = Common.comHL[Common.cComs].Length;
	     buttonCalculate_Click();
	  }
	}

	private void menuItemRestoreF3_Click(Object sender, System.EventArgs e) {
	  RestoreF3();
	}

	private void menuItemRestoreF4_Click(Object sender, System.EventArgs e) {
	  RestoreF4();
	}
	/*-----------------------------------------------------------
			        SET CONFIGURATION METHODS
		-----------------------------------------------------------*/

		public void SetHelpHeight(int h) { helpHeight = h; }

		public void SetHistWidth(int w) { histWidth = w; }
		public void SetHistHeight(int h) { histHeight = h; }

		public void SetHelpWidth(int w) { helpWidth = w; }

		public void SetRunHeight(int h) {
			// Updates both the stored size and the live window, then centres the window again.
			runHeight = h;
			Height = h;
			CenterToScreen();

		}
		public void SetRunWidth(int w) {
			runWidth = w;
			Width = w;
			CenterToScreen();
		}

		public void AddToTitle(String st) {
			this.Text += st;
		}

		public void DelFromTitle(String st) {
			// Only the length of st is used, not its text, so the title must be at least that
			// long: after AddToTitle(" [x]"), DelFromTitle(" [x]") removes the last 4 characters.
			this.Text = this.Text.Substring(0, this.Text.Length - st.Length);
		}

		private void cbOnTop_Click (System.Object sender, System.EventArgs e) {
			// The click flips Checked itself and applies it to TopMost. The first value is read
			// from the "cbOnTop.Checked" app setting in InitializeComponent.
			cbOnTop.Checked = !(cbOnTop.Checked);
			TopMost = cbOnTop.Checked;
		}

	}    // end RunForm
}
