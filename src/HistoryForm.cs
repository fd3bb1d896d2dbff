/*
 * Shows the command history kept in Common's parallel arrays as a read-only list, newest first,
 * and lets the user pick, delete, protect and search entries. comHL holds each command's text and
 * comPF its flag, " " or "#", at indexes 1 to cComs, with the newest at cComs. History() must run
 * after construction to fill the form; Common.historyUp makes any second instance dispose itself
 * at once. Picking an entry moves it to the newest slot and copies it into Common.inS, then closes
 * the form with Dispose, which also saves the window size in RunForm for the next opening. Entry
 * numbers are read back out of the displayed text by finding "----\n" separators, so the layout
 * DisplayComs writes must stay in step with what SelectCom and MoveToN parse.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MyNamespace
{
	/// <summary>
	/// Summary description for HistoryForm.
	/// </summary>
	public class HistoryForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonDeleteC;
		private System.Windows.Forms.Button buttonDoIt;
		private System.Windows.Forms.Button buttonFind;
		private System.Windows.Forms.Button buttonFindUp;
		private System.Windows.Forms.Label labelCNumber;
		private System.Windows.Forms.Label labelMComs;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.MainMenu mainMenuHistory;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemClearHistory;
		private System.Windows.Forms.MenuItem menuItemDash;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemRestoreHistory;
		private System.Windows.Forms.MenuItem menuItemSaveHistory;
		private System.Windows.Forms.RichTextBox richTextOut;
		private System.Windows.Forms.TextBox textBoxCNumber;
		private System.Windows.Forms.TextBox textBoxDeleteC;
		private System.Windows.Forms.TextBox textBoxFind;
		private System.Windows.Forms.Timer timerHistory;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Last non-empty search text; F2 and F3 reuse it when the find box is empty.
		/// </summary>
		private string findSt;

		public HistoryForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			findSt = "";
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The size is stored before disposing so the next History() call can restore it; every
			// close path goes through Dispose(true).
			RunForm.histWidth = this.Width;
			RunForm.histHeight = this.Height;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistoryForm));
			this.richTextOut = new System.Windows.Forms.RichTextBox();
			this.mainMenuHistory = new System.Windows.Forms.MainMenu(this.components);
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemClearHistory = new System.Windows.Forms.MenuItem();
			this.menuItemRestoreHistory = new System.Windows.Forms.MenuItem();
			this.menuItemSaveHistory = new System.Windows.Forms.MenuItem();
			this.menuItemDash = new System.Windows.Forms.MenuItem();
			this.menuItemExit = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.labelCNumber = new System.Windows.Forms.Label();
			this.labelMComs = new System.Windows.Forms.Label();
			this.buttonDeleteC = new System.Windows.Forms.Button();
			this.textBoxDeleteC = new System.Windows.Forms.TextBox();
			this.buttonDoIt = new System.Windows.Forms.Button();
			this.textBoxCNumber = new System.Windows.Forms.TextBox();
			this.timerHistory = new System.Windows.Forms.Timer(this.components);
			this.buttonFindUp = new System.Windows.Forms.Button();
			this.textBoxFind = new System.Windows.Forms.TextBox();
			this.buttonFind = new System.Windows.Forms.Button();
			this.labelTitle = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// richTextOut
			// 
			this.richTextOut.BackColor = System.Drawing.SystemColors.Window;
			this.richTextOut.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.richTextOut.Location = new System.Drawing.Point(0, 72);
			this.richTextOut.Name = "richTextOut";
			this.richTextOut.ReadOnly = true;
			this.richTextOut.Size = new System.Drawing.Size(696, 504);
			this.richTextOut.TabIndex = 0;
			this.richTextOut.Text = "richTextOut";
			this.richTextOut.KeyDown += new System.Windows.Forms.KeyEventHandler(this.richTextOut_KeyDown);
			this.richTextOut.MouseDown += new System.Windows.Forms.MouseEventHandler(this.richTextOut_MouseDown);
			// 
			// mainMenuHistory
			// 
			this.mainMenuHistory.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuItemFile,
																							this.menuItem1});
			// 
			// menuItemFile
			// 
			this.menuItemFile.Index = 0;
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemClearHistory,
																						  this.menuItemRestoreHistory,
																						  this.menuItemSaveHistory,
																						  this.menuItemDash,
																						  this.menuItemExit});
			this.menuItemFile.Text = "&File";
			// 
			// menuItemClearHistory
			// 
			this.menuItemClearHistory.Index = 0;
			this.menuItemClearHistory.Text = "&Clear History";
			this.menuItemClearHistory.Click += new System.EventHandler(this.menuItemClearHistory_Click);
			// 
			// menuItemRestoreHistory
			// 
			this.menuItemRestoreHistory.Index = 1;
			this.menuItemRestoreHistory.Text = "&Restore History";
			this.menuItemRestoreHistory.Click += new System.EventHandler(this.menuItemRestoreHistory_Click);
			// 
			// menuItemSaveHistory
			// 
			this.menuItemSaveHistory.Index = 2;
			this.menuItemSaveHistory.Text = "&Save History";
			this.menuItemSaveHistory.Click += new System.EventHandler(this.menuItemSaveHistory_Click);
			// 
			// menuItemDash
			// 
			this.menuItemDash.Index = 3;
			this.menuItemDash.Text = "-";
			// 
			// menuItemExit
			// 
			this.menuItemExit.Index = 4;
			this.menuItemExit.Text = "E&xit";
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "";
			// 
			// labelCNumber
			// 
			this.labelCNumber.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelCNumber.Location = new System.Drawing.Point(8, 8);
			this.labelCNumber.Name = "labelCNumber";
			this.labelCNumber.Size = new System.Drawing.Size(200, 16);
			this.labelCNumber.TabIndex = 1;
			this.labelCNumber.Text = "No. of command to restore:";
			// 
			// labelMComs
			// 
			this.labelMComs.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelMComs.Location = new System.Drawing.Point(576, 16);
			this.labelMComs.Name = "labelMComs";
			this.labelMComs.Size = new System.Drawing.Size(120, 16);
			this.labelMComs.TabIndex = 6;
			this.labelMComs.Text = "Max = 100000";
			// 
			// buttonDeleteC
			// 
			this.buttonDeleteC.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonDeleteC.Location = new System.Drawing.Point(368, 8);
			this.buttonDeleteC.Name = "buttonDeleteC";
			this.buttonDeleteC.Size = new System.Drawing.Size(120, 24);
			this.buttonDeleteC.TabIndex = 4;
			this.buttonDeleteC.Text = "Delete No.:";
			this.buttonDeleteC.Click += new System.EventHandler(this.buttonDeleteC_Click);
			// 
			// textBoxDeleteC
			// 
			this.textBoxDeleteC.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxDeleteC.Location = new System.Drawing.Point(496, 8);
			this.textBoxDeleteC.Name = "textBoxDeleteC";
			this.textBoxDeleteC.Size = new System.Drawing.Size(72, 24);
			this.textBoxDeleteC.TabIndex = 5;
			this.textBoxDeleteC.Text = "1";
			this.textBoxDeleteC.TextChanged += new System.EventHandler(this.textBoxDeleteC_TextChanged);
			this.textBoxDeleteC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxDeleteC_KeyDown);
			// 
			// buttonDoIt
			// 
			this.buttonDoIt.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonDoIt.Location = new System.Drawing.Point(272, 8);
			this.buttonDoIt.Name = "buttonDoIt";
			this.buttonDoIt.Size = new System.Drawing.Size(64, 24);
			this.buttonDoIt.TabIndex = 3;
			this.buttonDoIt.Text = "Do It";
			this.buttonDoIt.Click += new System.EventHandler(this.buttonDoIt_Click);
			// 
			// textBoxCNumber
			// 
			this.textBoxCNumber.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxCNumber.Location = new System.Drawing.Point(192, 8);
			this.textBoxCNumber.Name = "textBoxCNumber";
			this.textBoxCNumber.Size = new System.Drawing.Size(72, 24);
			this.textBoxCNumber.TabIndex = 2;
			this.textBoxCNumber.Text = "1";
			this.textBoxCNumber.TextChanged += new System.EventHandler(this.textBoxCNumber_TextChanged);
			this.textBoxCNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxCNumber_KeyDown);
			// 
			// timerHistory
			// 
			this.timerHistory.Enabled = true;
			this.timerHistory.Interval = 500;
			this.timerHistory.Tick += new System.EventHandler(this.timerHistory_Tick);
			// 
			// buttonFindUp
			// 
			this.buttonFindUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonFindUp.Location = new System.Drawing.Point(632, 40);
			this.buttonFindUp.Name = "buttonFindUp";
			this.buttonFindUp.Size = new System.Drawing.Size(48, 24);
			this.buttonFindUp.TabIndex = 7;
			this.buttonFindUp.Text = "F2 Up";
			this.buttonFindUp.Click += new System.EventHandler(this.buttonFindUp_Click);
			// 
			// textBoxFind
			// 
			this.textBoxFind.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxFind.Location = new System.Drawing.Point(528, 40);
			this.textBoxFind.Name = "textBoxFind";
			this.textBoxFind.Size = new System.Drawing.Size(100, 22);
			this.textBoxFind.TabIndex = 8;
			this.textBoxFind.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxFind_KeyDown);
			// 
			// buttonFind
			// 
			this.buttonFind.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonFind.Location = new System.Drawing.Point(464, 40);
			this.buttonFind.Name = "buttonFind";
			this.buttonFind.Size = new System.Drawing.Size(56, 24);
			this.buttonFind.TabIndex = 9;
			this.buttonFind.Text = "F3 Find:";
			this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
			this.buttonFind.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxFind_KeyDown);
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.Location = new System.Drawing.Point(24, 40);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(440, 24);
			this.labelTitle.TabIndex = 10;
			this.labelTitle.Text = "<App.Title> Help Form";
			// 
			// HistoryForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(696, 470);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.buttonFind);
			this.Controls.Add(this.textBoxFind);
			this.Controls.Add(this.buttonFindUp);
			this.Controls.Add(this.labelMComs);
			this.Controls.Add(this.textBoxDeleteC);
			this.Controls.Add(this.buttonDeleteC);
			this.Controls.Add(this.buttonDoIt);
			this.Controls.Add(this.textBoxCNumber);
			this.Controls.Add(this.labelCNumber);
			this.Controls.Add(this.richTextOut);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenuHistory;
			this.Name = "HistoryForm";
			this.Text = "HistoryForm";
			this.Resize += new System.EventHandler(this.HistoryForm_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.HistoryForm_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.richTextOut_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public void History()
		{
			// A form is already showing. The saved size is copied in first because Dispose writes
			// this form's size back to RunForm, and without it the designer default would replace
			// the saved size.
			if (Common.historyUp)
			{
				this.Width = RunForm.histWidth;
				this.Height = RunForm.histHeight;
				Dispose(true);
				return;
			}
			Common.historyUp = true;
			this.Text = Global.title + " - Restore Input History";
			labelTitle.Text = Global.title + " History";
			richTextOut.SelectionStart = 0;
			richTextOut.Text = "";
			// Fills the list and sets both number boxes, so it must run before ReFocus puts the
			// caret at the end of textBoxCNumber.
			DisplayComs();
			ReFocus();
			this.Width = RunForm.histWidth;
			this.Height = RunForm.histHeight;
		}

		/// <summary>
		/// Writes each entry as flag, number, ": ", text, with a newline, 40 dashes and a newline
		/// between entries and none after entry 1; for cComs 2 this gives " 2: dir", then the
		/// dashes, then " 1: ls". The restore box defaults to the newest number, and the delete box
		/// to 1, or 0 when the history is empty.
		/// </summary>
		private void DisplayComs()
		{
			labelMComs.Text = "Max = " + Common.mComs;
			textBoxDeleteC.Text = "1";
			textBoxCNumber.Text = Common.cComs.ToString();
			if (Common.cComs == 0)
				textBoxDeleteC.Text = "0";
			richTextOut.Text = "";
			for (int k = Common.cComs; k > 0; k--)
			{
				Prn(Common.comPF[k] + k + ": " + Common.comHL[k]);
				if (k > 1)
				{
					PLn("");
					PLn(Common.StringOf(40, "-"));
				}
			}
			textBoxDeleteC.SelectionStart = textBoxDeleteC.Text.Length;
			richTextOut.SelectionStart = 0;
		}

		private void buttonDeleteC_Click(object sender, System.EventArgs e)
		{
			// The button is enabled only for numbers from 1 to cComs, so the text parses whenever
			// Enabled gates the call.
			int k = Int32.Parse(textBoxDeleteC.Text);
			DeleteCom(k);
			// Focus stays in the delete box after a delete so several entries can be removed in a
			// row.
			if (k > 0)
			{
				textBoxDeleteC.Focus();
				textBoxDeleteC.SelectionStart = textBoxDeleteC.Text.Length;
			}
			else
			{
				ReFocus();
			}
		}

		private void buttonDoIt_Click(object sender, System.EventArgs e)
		{
			// labelCNumber.Enabled serves as the flag that textBoxCNumber holds a number from 1 to
			// cComs; when it does not, the form just closes.
			if (labelCNumber.Enabled)
			{
				//
				// swap chosen history command to last place
				// -- take position i and move it to last, decrementing others
				//
				int i = int.Parse(textBoxCNumber.Text);
				// Example: cComs 5, i 2: entries 3, 4 and 5 shift to 2, 3 and 4, and the old entry
				// 2 becomes 5. When i already equals cComs nothing moves.
				if ((i >= 1) && (i < Common.cComs))
				{
					string stk = Common.comHL[i];
					string pk = Common.comPF[i];
					for (int k = i; k < Common.cComs; k++)
					{
						Common.comHL[k] = Common.comHL[k + 1];
						Common.comPF[k] = Common.comPF[k + 1];
					}
					Common.comHL[Common.cComs] = stk;
					Common.comPF[Common.cComs] = pk;
				}
				Common.inS.Focus();
				Common.inS.Text = Common.comHL[Common.cComs];
				Common.inS.SelectionStart = Common.inS.Text.Length;
				// iComs is set to the newest entry, the one now shown in the input box.
				Common.iComs = Common.cComs;
			}
			Common.historyUp = false;
			Dispose(true);
		}

		private void menuItemClearHistory_Click(object sender, System.EventArgs e)
		{
			Common.DoubleSpace();
			Common.ClearHist();
			DisplayComs();
			ReFocus();
		}

		private void menuItemRestoreHistory_Click(object sender, System.EventArgs e)
		{
			Common.RestoreHist();
			richTextOut.Text = "";
			// Prints "1 Command" or "N Commands". When none were read the message stays, because
			// DisplayComs, which clears the text, runs only when there are commands.
			Prn(Common.cComs + " Command");
			if (Common.cComs != 1)
				Prn("s");
			PLn2(" read from History file "+Common.histFile + ".");
			if (Common.cComs != 0)
				DisplayComs();
			ReFocus();
		}

		private void menuItemSaveHistory_Click(object sender, System.EventArgs e)
		{
			Common.SaveHist();
			ReFocus();
		}

		private void textBoxDeleteC_TextChanged(object sender, System.EventArgs e)
		{
			// Setting Text from inside its own TextChanged handler runs this handler again on the
			// trimmed text.
			textBoxDeleteC.Text = textBoxDeleteC.Text.TrimStart(' ');
			string s = textBoxDeleteC.Text;
			if (Global.IsInt32(s))
			{
				int i = int.Parse(s);
				// The delete button is enabled only for an entry number that exists.
				buttonDeleteC.Enabled = ((i >= 1) && (i <= Common.cComs));
			}
			else
				buttonDeleteC.Enabled = false;
			//
			// automatic punch out when a space is entered
			//
			int l = s.Length;
			if ((l>0) && (s[l-1]==' '))
			{
				// A trailing space acts like Enter: it is removed, and the delete runs if the
				// number is valid.
				textBoxDeleteC.Text = textBoxDeleteC.Text.Trim(' ');
				textBoxDeleteC.SelectionStart = textBoxDeleteC.Text.Length;
				if (buttonDeleteC.Enabled)
					buttonDeleteC_Click(sender,e);
			}
		}

		private void Prn(string p)
		{
			// Each call appends to the end of the list text; PLn and PLn2 add one or two newlines
			// after it.
			richTextOut.SelectionStart = richTextOut.Text.Length;
			richTextOut.Text += p;
		}

		private void PLn(string p)
		{
			if (p != "")
				Prn(p);
			richTextOut.Text += "\n";
		}

		private void PLn2(string p)
		{
			if (p != "")
				Prn(p);
			richTextOut.Text += "\n\n";
		}

		private void textBoxCNumber_TextChanged(object sender, System.EventArgs e)
		{
			textBoxCNumber.Text = textBoxCNumber.Text.TrimStart(' ');
			string s = textBoxCNumber.Text;
			if (Global.IsInt32(s))
			{
				int i = int.Parse(s);
				// Same validity test as the delete box, with labelCNumber's Enabled state and bold
				// font showing whether Do It will restore a command.
				labelCNumber.Enabled = ((i >= 1) && (i <= Common.cComs));
			}
			else
				labelCNumber.Enabled = false;
			if (labelCNumber.Enabled)
				labelCNumber.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
			else
				labelCNumber.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			//
			// automatic punch out when a space is entered
			//
			int l = s.Length;
			// The trailing space is not trimmed here because Do It closes the form.
			if ((l>0) && (s[l-1]==' '))
				buttonDoIt_Click(sender,e);
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			Common.historyUp = false;
			Dispose(true);
		}

		/// <summary>
		/// Finds the entry that holds the caret, puts its number in both boxes and moves the caret
		/// to that entry's flag character. Returns 0 when the history is empty.
		/// </summary>
		private int SelectCom()
		{
			if (Common.cComs == 0)
				return 0;
			int k, i;
			string s;
			const string S = "----\n";
			int position = richTextOut.SelectionStart;
			if (position < 1)
				position = 1;
			// Searches back from the character before the caret for the nearest separator end;
			// none means the caret is in the top entry, which is entry cComs.
			position = richTextOut.Text.LastIndexOf(S, position - 1);
			if (position<0)
			{
				i = Common.cComs;
				// One back from "cComs: " is the top entry's flag character.
				position = richTextOut.Text.IndexOf(i + ": ")-1;
			}
			else
			{
				position += S.Length;
				// Reads at most 20 characters after the separator, enough to hold the flag, the
				// number and the colon.
				i = Math.Min(richTextOut.Text.Length - position, 20);
				s = richTextOut.Text.Substring(position, i);
				k = s.IndexOf(":");
				if (k<0)
				{
					// No colon within those characters: entry 1 is assumed, and the caret goes
					// back to the separator before this one.
					i = 1;
					position -= S.Length;
					position = richTextOut.Text.LastIndexOf(S, position);
					position += S.Length;
				}
				else
				{			
					// Skips the flag character: " 12: ls" gives "12", so i is 12.
					s = s.Substring(1, k-1);
					if (Global.IsInt32(s))
						i = Int32.Parse(s);
					else
						i = 1;
				}
			}
			textBoxCNumber.Text = i.ToString();
			textBoxDeleteC.Text = i.ToString();
			richTextOut.SelectionStart = position;
			return i;
		}

		private void MoveToN(int n)
		{
			// Numbers wrap: 0 goes to the newest entry and cComs + 1 goes to entry 1, so the + and
			// - keys cycle through the list.
			if (n < 1)
				n = Common.cComs;
			if (n > Common.cComs)
				n = 1;
			if (n == Common.cComs)
				richTextOut.SelectionStart = 0;	// we are going up!
			else if (n == 1)
				richTextOut.SelectionStart = richTextOut.Text.Length;	// we are going down!
			// Looks first for an unprotected entry (space flag), then a protected one ('#'); the
			// top entry has no separator before it and is found by its number alone. It starts
			// the text, so 2 back gives -1, which the check below turns into 0, its flag.
			int k = richTextOut.Text.IndexOf(	"----\n " + n + ": " );
			if (k < 1)
				k = richTextOut.Text.IndexOf(	"----\n#" + n + ": " );
			if (k<1)
				k = richTextOut.Text.IndexOf(	  n + ": " )-2;
			else
				k += "----\n".Length;
			if (k < 0)
				k = 0;
			textBoxCNumber.Text = n.ToString();
			textBoxDeleteC.Text = n.ToString();
			richTextOut.SelectionStart = k;
		}

		private void DeleteCom(int n)
		{
			if ((Common.cComs < 1) || (n<1) || (n>Common.cComs))
				return;
			// Protected entries are not deleted; the caret moves on to entry n + 1, the next
			// newer one, listed above it.
			if (Common.comPF[n] != " ")
			{
				//
				// command is protected
				//
				MoveToN(n + 1);
				return;
			}
			// Example: cComs 4, delete 2: cComs becomes 3, slots 2 and 3 take the old 3 and 4, and
			// slot 4's text is blanked.
			Common.cComs--;
			Common.iComs = Common.cComs;
			for (int i = n; i <= Common.cComs; i++)
			{
				Common.comHL[i] = Common.comHL[i + 1];
				Common.comPF[i] = Common.comPF[i + 1];
			}
			Common.comHL[Common.cComs + 1] = "";
			richTextOut.SelectionStart = 0;
			richTextOut.Text = "";
			DisplayComs();
			// After deleting the last entry number the caret moves to the new last one instead.
			if (n > Common.cComs)
				n = Common.cComs;
			if (Int32.Parse(textBoxDeleteC.Text) > Common.cComs)
				textBoxDeleteC.Text = Common.cComs.ToString();
			if (Int32.Parse(textBoxCNumber.Text) > Common.cComs)
				textBoxCNumber.Text = Common.cComs.ToString();
			MoveToN(n);
		}
		private void ProtectCom(int n)
		{
			if ((n < 1) || (n > Common.cComs))
				return;
			//
			// toggle protection bit
			//
			string s;
			// Toggles the flag: a space becomes "#", and any other flag becomes a space.
			if (Common.comPF[n] == " ")
				s = "#";
			else
				s = " ";
			Common.comPF[n] = s;
			int pos = richTextOut.SelectionStart;
			// Replaces only the one character at the caret, which SelectCom or MoveToN has placed
			// on this entry's flag, so the list need not be redrawn.
			richTextOut.Text
				= richTextOut.Text.Substring(0, pos)
				+ s + richTextOut.Text.Substring(pos + 1);
			richTextOut.SelectionStart = pos;
		}

		private void textBoxCNumber_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter restores the typed number, Escape closes, F2 searches up and F3 searches down.
			if (e.KeyCode == Keys.Return)
				buttonDoIt_Click(sender, e);
			else if (e.KeyCode == Keys.Escape)
			{
				Common.historyUp = false;
				Dispose(true);
			}
			else if (e.KeyCode == Keys.F2)
				buttonFindUp_Click(sender, e);
			else if ((e.KeyCode == Keys.F3) || (e.KeyCode == Keys.Return))
				buttonFind_Click(sender, e);
		}

		private void textBoxDeleteC_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				Common.historyUp = false;
				Dispose(true);
			}
			else if (e.KeyCode == Keys.Return)
			{
				if (buttonDeleteC.Enabled)
					buttonDeleteC_Click(sender, e);
			}
			else if (e.KeyCode == Keys.F2)
				buttonFindUp_Click(sender, e);
			else if ((e.KeyCode == Keys.F3) || (e.KeyCode == Keys.Return))
				buttonFind_Click(sender, e);
		}

		/// <summary>
		/// Also receives the form's own KeyDown. Enter or Space restores the entry under the caret,
		/// Delete removes it, Insert toggles its protection and moves up, and numpad + and - step
		/// to the older or newer entry.
		/// </summary>
		private void richTextOut_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				Common.historyUp = false;
				Dispose(true);
			}
			else if ((e.KeyCode == Keys.Return) || (e.KeyCode == Keys.Space))
			{
				SelectCom();
				buttonDoIt_Click(sender, e);
			}
			else if (e.KeyCode == Keys.Delete)
				DeleteCom(SelectCom());
			else if (e.KeyCode == Keys.Insert)
			{
				int n = SelectCom();
				ProtectCom(n);
				// Entry n + 1 is the next newer one, shown just above.
				MoveToN(n + 1);
			}
			else if (e.KeyCode == Keys.Add)
				MoveToN(SelectCom() - 1);
			else if (e.KeyCode == Keys.Subtract)
				MoveToN(SelectCom() + 1);
			else if (e.KeyCode == Keys.F2)
				buttonFindUp_Click(sender, e);
			else if ((e.KeyCode == Keys.F3) || (e.KeyCode == Keys.Return))
				buttonFind_Click(sender, e);
			else if (e.KeyCode == Keys.F && e.Control)
			{
				// Ctrl+F copies only the first line of the selection into the find box, ready to
				// edit or to search with F2 or F3.
				string s = richTextOut.SelectedText;
				int i = s.IndexOf("\n");
				if (i >= 0)
					s = s.Substring(0, i);
				textBoxFind.Text = s;
				textBoxFind.Select(0, s.Length);
				textBoxFind.Focus();
			}
		}

		private void textBoxFind_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				Common.historyUp = false;
				Dispose(true);
			}
			else if (e.KeyCode == Keys.F2)
				buttonFindUp_Click(sender, e);
			else if ((e.KeyCode == Keys.F3)||(e.KeyCode == Keys.Return))
				buttonFind_Click(sender, e);
		}

		private void richTextOut_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A right click while the list has focus restores the entry that holds the caret.
			if (richTextOut.Focused && (e.Button.ToString() == "Right"))
			{
				SelectCom();
				buttonDoIt_Click(sender, e);
			}
		}

		private void HistoryForm_Resize(object sender, System.EventArgs e)
		{
			// The list fills the client area below the find row, with an 8-pixel gap and a 1-pixel
			// margin on the other sides.
			int t = buttonFind.Top + buttonFind.Height + 8;
			richTextOut.SetBounds(1, t, this.ClientRectangle.Width - 2, this.ClientRectangle.Height - t - 1);
		}

		private void ReFocus()
		{
			textBoxCNumber.Focus();
			textBoxCNumber.SelectionStart = textBoxCNumber.Text.Length;
		}

		private void HistoryForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Common.historyUp = false;
		}

		private void timerHistory_Tick(object sender, System.EventArgs e)
		{
			// Polled every 500 ms: this form closes once the main run form is gone.
			if (!Global.runFormUp)
			{
				Common.historyUp = false;
				Dispose(true);
			}
		}

		//===================== begin find code ========================

		public int FindMyText(string searchText, int searchStart, int searchEnd)
		{
			// Returns the match index from RichTextBox.Find, or -1 for an empty search text, a
			// negative start, or an end neither past the start nor -1.
			int pos = -1;

			// Ensure that a search string and a valid startpoint are specified.
			if (searchText.Length > 0 && searchStart >= 0)
			{
				// Ensure that a valid endpoint is specified.
				if (searchEnd > searchStart || searchEnd == -1)
				{
					// Find the position of search string in RichTextBox.
					int index = richTextOut.Find(searchText, searchStart, searchEnd, RichTextBoxFinds.None);

					// Determine whether the text was found in RichTextBox control.
					if (index != -1)
						pos = index;
				}
			}                
			return pos;
		}

		/// <summary>
		/// Same as FindMyText but searches backward, giving the last match in the range.
		/// </summary>
		public int FindMyTextUp(string searchText, int searchStart, int searchEnd)
		{
			int pos = -1;

			// Ensure that a search string and a valid startpoint are specified.
			if (searchText.Length > 0 && searchStart >= 0)
			{
				// Ensure that a valid endpoint is specified.
				if (searchEnd > searchStart || searchEnd == -1)
				{
					// Find the position of search string in RichTextBox.
					int index = richTextOut.Find(searchText, searchStart, searchEnd, RichTextBoxFinds.Reverse);
					// Determine whether the text was found in RichTextBox control.
					if (index != -1)
						pos = index;
				}
			}                
			return pos;
		}

		private void buttonFind_Click(object sender, System.EventArgs e)
		{
			int i = -1;
			richTextOut.Focus();
			if (textBoxFind.Text != "")
				findSt = textBoxFind.Text;
			int l = findSt.Length;
			if (l == 0)
				return;	// trivial
			int z = richTextOut.Text.Length;
			int p = richTextOut.SelectionStart;
			// Searches forward from one past the caret, so the match already selected is skipped.
			int q = p + 1;
			if (q > z)
				q = z;
			if (q != z)
				i = FindMyText(findSt, q, z);
			if (i < 0)
			{
				// Wraps to the start; the range runs to caret + length so a match at the caret can
				// be found again. Example: caret 40 and "ls" search 41 to the end first, then 0 to
				// 42.
				q = p + l;
				if (q > z)
					q = z;
				i = FindMyText(findSt, 0, q);
				if (i >= 0)
					Sound.Play("Wrap.wav");
				else
					Sound.Play("NotFound.wav");
			}
			else
				TryBeep(277, 50);
			if (i >= 0)
			{
				richTextOut.Select(i, l);
				richTextOut.Focus();
			}
		}

		private void buttonFindUp_Click(object sender, System.EventArgs e)
		{
			int i = -1;
			richTextOut.Focus();
			if (textBoxFind.Text != "")
				findSt = textBoxFind.Text;
			int l = findSt.Length;
			if (l == 0)
				return;	// trivial
			int z = richTextOut.Text.Length;
			// The backward range ends at caret + length - 1, so a match starting at the caret does
			// not fit. Example: caret 40 and "ls" search 0 to 41, which can hold a match at 39 but
			// not one at 40.
			int p = richTextOut.SelectionStart + l;
			int q = p - 1;
			if (q < 0)
				q = 0;
			if (q != 0)
				i = FindMyTextUp(findSt, 0, q);
			if (i < 0)
			{
				// Wraps by searching backward from the caret to the end, which gives the last
				// match at or after the caret.
				q = p - l;
				if (q < 0)
					q = 0;
				i = FindMyTextUp(findSt, q, z);
				if (i >= 0)
					Sound.Play("Wrap.wav");
				else
					Sound.Play("NotFound.wav");
			}
			else
				TryBeep(554, 50);
			if (i >= 0)
			{
				richTextOut.Select(i, l);
				richTextOut.Focus();
			}
		}

		private void TryBeep(int freq, int dur)
		{
			// Any exception from the native Beep call is ignored, so a failed tone never stops a
			// search.
			try
			{
				Helpers.Beep(freq, dur);
			}
			catch {}
		}

		/// <summary>
		/// Win32 entry points used for the search sounds.
		/// </summary>
		internal class Helpers
		{
			[DllImport("winmm.dll")]
			public static extern bool PlaySound(string szSound, IntPtr hMod, PlaySoundFlags flags);

			[DllImport("kernel32.dll")]
			public static extern bool Beep(int freq, int dur);

			/// <summary>
			/// Win32 PlaySound flag bits, combined with OR.
			/// </summary>
			[Flags]public enum PlaySoundFlags : int
			{
				SND_SYNC = 0x0000,
				SND_ASYNC = 0x0001,
				SND_NODEFAULT = 0x0002,
				SND_MEMORY = 0x0004,
				SND_LOOP = 0x0008,
				SND_NOSTOP = 0x0010,
				SND_NOWAIT = 0x00002000,
				SND_ALIAS = 0x00010000,
				SND_ALIAS_ID = 0x00110000,
				SND_FILENAME = 0x00020000,
				SND_RESOURCE = 0x00040004
			}
		}

		public class Sound
		{
			public static void Play(string strFileName)
			{
				try
				{
					// SND_FILENAME treats the string as a file path and SND_ASYNC returns without
					// waiting for the sound; any exception is ignored.
					Helpers.PlaySound(strFileName, IntPtr.Zero, Helpers.PlaySoundFlags.SND_ASYNC | Helpers.PlaySoundFlags.SND_FILENAME);
				}
				catch {}
			}
		}
	}
}
