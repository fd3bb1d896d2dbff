/*
 * Shows a help text file in a read-only window, with forward and backward search, printing and
 * print preview. Help() counts the window in Global.helpUp, reads the file line by line into the
 * rich text box through PLn, and restores the size that Dispose saved into RunForm on the last
 * close. One KeyDown handler is wired to the form, the text box, the find box and both buttons, so
 * Escape, F2, F3, Enter and Ctrl+F work whichever has focus. Printing and preview share one
 * StringReader that each PrintPage call advances, and the menu handlers recreate it before
 * starting. A 500 ms timer disposes the window once Global.runFormUp turns false.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MyNamespace
{
	public class HelpForm : Form
	{
		private Button buttonFind;
		private Button buttonFindUp;
		private Label labelTitle;
		private MainMenu mainMenuHelp;
		private MenuItem menuExit;
		private MenuItem menuFile;
		private MenuItem menuItem4;
		private MenuItem menuPrint;
		private MenuItem menuPrintPreview;
		private MenuItem menuPrintSetup;
		private PrintDialog printDialogHelp;
		private PrintPreviewDialog printPreviewDialog;
		private RichTextBox richTextOut;
		private StringReader stringReader;
		private PrintDocument printDocumentHelp;
		private TextBox textBoxFind;
		private Timer timerHelp;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Alias of richTextOut that all output, search selection and printing go through; it is
		/// set once in the constructor after InitializeComponent has created the control.
		/// </summary>
		private readonly RichTextBox helpTextOut;

		/// <summary>
		/// Last non-empty search string; it survives a cleared find box, so F2 or F3 repeats the
		/// previous search, and starting as "" keeps the Length checks in the find handlers from
		/// failing before the first search.
		/// </summary>
		private string findSt;

		/// <summary>
		/// Set by Help() just before ReadHelp uses it.
		/// </summary>
		private string HelpFile;

		public HelpForm ()
		{
			InitializeComponent ();

			helpTextOut = richTextOut;
			helpTextOut.Clear ();

			findSt = "";
		}

		protected override void Dispose (bool disposing)
		{
			// The size is stored before the base disposal so the next Help() can reopen at the
			// same width and height.
			RunForm.helpWidth = this.Width;
			RunForm.helpHeight = this.Height;

			if (disposing)
				if (components != null)
					components.Dispose ();
			base.Dispose (disposing);
		}

		private void InitializeComponent ()
		{
			this.components = new System.ComponentModel.Container ();
			System.ComponentModel.ComponentResourceManager resources = new
				System.ComponentModel.ComponentResourceManager (typeof (HelpForm));
			this.mainMenuHelp = new System.Windows.Forms.MainMenu (this.components);
			this.menuFile = new System.Windows.Forms.MenuItem ();
			this.menuPrintSetup = new System.Windows.Forms.MenuItem ();
			this.menuPrint = new System.Windows.Forms.MenuItem ();
			this.menuPrintPreview = new System.Windows.Forms.MenuItem ();
			this.menuItem4 = new System.Windows.Forms.MenuItem ();
			this.menuExit = new System.Windows.Forms.MenuItem ();
			this.richTextOut = new System.Windows.Forms.RichTextBox ();
			this.labelTitle = new System.Windows.Forms.Label ();
			this.printDialogHelp = new System.Windows.Forms.PrintDialog ();
			this.printDocumentHelp = new System.Drawing.Printing.PrintDocument ();
			this.printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog ();
			this.timerHelp = new System.Windows.Forms.Timer (this.components);
			this.textBoxFind = new System.Windows.Forms.TextBox ();
			this.buttonFind = new System.Windows.Forms.Button ();
			this.buttonFindUp = new System.Windows.Forms.Button ();
			this.SuspendLayout ();
			//
			// mainMenuHelp
			//
			this.mainMenuHelp.MenuItems.AddRange (
				new System.Windows.Forms.MenuItem[] {
					this.menuFile});
			//
			// menuFile
			//
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange (
				new System.Windows.Forms.MenuItem[] {
					this.menuPrintSetup,
					this.menuPrint,
					this.menuPrintPreview,
					this.menuItem4,
					this.menuExit});
			this.menuFile.Text = "&File";
			//
			// menuPrintSetup
			//
			this.menuPrintSetup.Index = 0;
			this.menuPrintSetup.Text = "P&rint Setup";
			this.menuPrintSetup.Click += new System.EventHandler (this.menuPrintSetup_Click);
			//
			// menuPrint
			//
			this.menuPrint.Index = 1;
			this.menuPrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.menuPrint.Text = "&Print...";
			this.menuPrint.Click += new System.EventHandler (this.menuPrint_Click);
			//
			// menuPrintPreview
			//
			this.menuPrintPreview.Index = 2;
			this.menuPrintPreview.Text = "Print Pre&view";
			this.menuPrintPreview.Click += new System.EventHandler (this.menuPrintPreview_Click);
			//
			// menuItem4
			//
			this.menuItem4.Index = 3;
			// A MenuItem whose text is "-" is drawn as a separator between the print items and
			// Exit.
			this.menuItem4.Text = "-";
			//
			// menuExit
			//
			this.menuExit.Index = 4;
			this.menuExit.Text = "E&xit";
			this.menuExit.Click += new System.EventHandler (this.menuExit_Click);
			//
			// richTextOut
			//
			this.richTextOut.BackColor = System.Drawing.SystemColors.Window;
			this.richTextOut.Font = new System.Drawing.Font ("Courier New", 9.5F,
				System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
				((byte) (0)));
			this.richTextOut.Location = new System.Drawing.Point (0, 35);
			this.richTextOut.Name = "richTextOut";
			this.richTextOut.ReadOnly = true;
			this.richTextOut.Size = new System.Drawing.Size (680, 428);
			this.richTextOut.TabIndex = 0;
			this.richTextOut.Text = "";
			// Escape, F2, F3, Enter and Ctrl+F are handled in richTextOut_KeyDown, which is also
			// attached to the find box, both buttons and the form below.
			this.richTextOut.KeyDown += new
				System.Windows.Forms.KeyEventHandler (this.richTextOut_KeyDown);
			//
			// labelTitle
			//
			this.labelTitle.Font = new System.Drawing.Font ("Tahoma", 12F,
				System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
				((byte) (0)));
			this.labelTitle.Location = new System.Drawing.Point (24, 8);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size (416, 23);
			this.labelTitle.TabIndex = 1;
			this.labelTitle.Text = "<App.Title> Help Form";
			//
			// printDocumentHelp
			//
			this.printDocumentHelp.PrintPage += new
				System.Drawing.Printing.PrintPageEventHandler (this.printDocumentHelp_PrintPage);
			//
			// printPreviewDialog
			//
			this.printPreviewDialog.AutoScrollMargin =
				new System.Drawing.Size (0, 0);
			this.printPreviewDialog.AutoScrollMinSize =
				new System.Drawing.Size (0, 0);
			this.printPreviewDialog.ClientSize =
				new System.Drawing.Size (792, 677);
			this.printPreviewDialog.Enabled = true;
			this.printPreviewDialog.Icon =
				((System.Drawing.Icon) (resources.GetObject
				("printPreviewDialog.Icon")));
			this.printPreviewDialog.MaximizeBox = false;
			this.printPreviewDialog.Name = "printPreviewDialog";
			this.printPreviewDialog.Visible = false;
			//
			// timerHelp
			//
			this.timerHelp.Enabled = true;
			// Ticks every half second to check whether the main form is still up; see
			// timerHelp_Tick.
			this.timerHelp.Interval = 500;
			this.timerHelp.Tick += new System.EventHandler (this.timerHelp_Tick);
			//
			// textBoxFind
			//
			this.textBoxFind.Font = new System.Drawing.Font ("Courier New", 9.75F,
				System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
				((byte) (0)));
			this.textBoxFind.Location = new System.Drawing.Point (504, 8);
			this.textBoxFind.Name = "textBoxFind";
			this.textBoxFind.Size = new System.Drawing.Size (100, 22);
			this.textBoxFind.TabIndex = 2;
			this.textBoxFind.KeyDown += new
				System.Windows.Forms.KeyEventHandler (this.richTextOut_KeyDown);
			//
			// buttonFind
			//
			this.buttonFind.Font = new System.Drawing.Font ("Microsoft Sans Serif", 8.25F,
				System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
				((byte) (0)));
			this.buttonFind.Location = new System.Drawing.Point (440, 8);
			this.buttonFind.Name = "buttonFind";
			this.buttonFind.Size = new System.Drawing.Size (56, 24);
			this.buttonFind.TabIndex = 4;
			this.buttonFind.Text = "F3 Find:";
			this.buttonFind.Click += new System.EventHandler (this.buttonFind_Click);
			this.buttonFind.KeyDown += new
				System.Windows.Forms.KeyEventHandler (this.richTextOut_KeyDown);
			//
			// buttonFindUp
			//
			this.buttonFindUp.Font = new System.Drawing.Font ("Microsoft Sans Serif",
				8.25F, System.Drawing.FontStyle.Bold,
				System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.buttonFindUp.Location = new System.Drawing.Point (608, 8);
			this.buttonFindUp.Name = "buttonFindUp";
			this.buttonFindUp.Size = new System.Drawing.Size (48, 24);
			this.buttonFindUp.TabIndex = 5;
			this.buttonFindUp.Text = "F2 Up";
			this.buttonFindUp.Click += new System.EventHandler (this.buttonFindUp_Click);
			this.buttonFindUp.KeyDown += new
				System.Windows.Forms.KeyEventHandler (this.richTextOut_KeyDown);
			//
			// HelpForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size (5, 13);
			this.ClientSize = new System.Drawing.Size (682, 435);
			this.Controls.Add (this.buttonFindUp);
			this.Controls.Add (this.buttonFind);
			this.Controls.Add (this.textBoxFind);
			this.Controls.Add (this.labelTitle);
			this.Controls.Add (this.richTextOut);
			this.Icon =
				((System.Drawing.Icon) (resources.GetObject ("$this.Icon")));
			this.Menu = this.mainMenuHelp;
			this.Name = "HelpForm";
			this.Text = "<App.Title> - Help";
			this.Resize += new System.EventHandler (this.HelpForm_Resize);
			this.Closing += new
				System.ComponentModel.CancelEventHandler (this.HelpForm_Closing);
			this.KeyDown += new
				System.Windows.Forms.KeyEventHandler (this.richTextOut_KeyDown);
			this.ResumeLayout (false);
			this.PerformLayout ();
					
		}

		public void Help ()
		{
			// At most three help windows are counted. Past that, this instance is disposed without
			// being shown or counted, taking the saved size so Dispose keeps it.
			if (Global.helpUp >= 3) {
				this.Width = RunForm.helpWidth;
				this.Height = RunForm.helpHeight;
				Dispose (true);
				return;
			}
			Global.helpUp++;

			this.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.Text = Global.title + " - Help";
			this.labelTitle.Text = Global.title + " Help";

			// The help file name is the Global.pName prefix followed by "Help.txt".
			this.HelpFile = Global.pName + "Help.txt";
			ReadHelp ();

			RunForm.FocusBothUs ();

			// Puts the caret at the very start so the first F3 search runs from the top of the
			// text.
			this.helpTextOut.Select (0, 0);
			this.helpTextOut.Focus ();

			// Size is applied last, after the text is loaded, from the values Dispose saved.
			this.Width = RunForm.helpWidth;
			this.Height = RunForm.helpHeight;

		}

		private void ReadHelp ()
		{
			StreamReader inFile = null;
			try {
				// The header lines written next stay visible only if the open fails; a successful
				// open clears them again before the file contents are added.
				this.helpTextOut.Text = "";

				PLn ("");
				PLn ("Reading Help File: \"" + HelpFile + '"');

				/* open file */
				string strerr;
				if (!Common.OpenRead (out inFile, HelpFile, out strerr)) {
					PLn ("File not found: \"" + HelpFile + '"');
					// The reader stays null here, so the finally block has nothing to close.
					return;
				}

				/* read file */
				this.helpTextOut.Text = "";
				string InLine;
				InLine = inFile.ReadLine ();
				while (InLine != null) {
					// Each file line is indented by two spaces; PLn adds the line break that
					// ReadLine removed.
					PLn ("  " + InLine);
					InLine = inFile.ReadLine ();
				}

			} catch (Exception err) {
				PLn ("ReadHelp: " + err.Message);
				Common.ReportError ("ReadHelp", err.Message);
			} finally {
				// Runs on success, early return and exception alike, closing the file whenever it
				// was opened.
				if (inFile != null)
					inFile.Close ();
			}
		}

		private void menuPrint_Click (object sender, System.EventArgs e)
		{
			// A fresh reader starts printing at the first line, because PrintPage consumes it page
			// by page.
			this.stringReader = new StringReader (this.helpTextOut.Text);

			this.printDialogHelp.Document = this.printDocumentHelp;
			if (this.printDialogHelp.ShowDialog () ==
				 System.Windows.Forms.DialogResult.OK) {
				this.printDocumentHelp.Print ();
			}
		}

		/// <summary>
		/// Appends without a line break; PLn builds on it.
		/// </summary>
		private void Prn (string st)
		{
			this.helpTextOut.AppendText (st);
		}
		private void PLn (string st)
		{
			Prn (st + "\n");
		}

		private void menuExit_Click (object sender, System.EventArgs e)
		{
			Global.helpUp--;
			Dispose (true);
		}

		private void menuPrintSetup_Click (object sender, System.EventArgs e)
		{
			this.printDialogHelp.Document = this.printDocumentHelp;
			this.printDialogHelp.ShowDialog ();
		}

		private void HelpForm_Resize (object sender, System.EventArgs e)
		{
			// The text box is placed 5 pixels below the title and fills the rest of the client
			// area with a 1-pixel edge; with label Top 8 and Height 23, y is 36, and a 682 by 435
			// client gives bounds (1, 36, 680, 398).
			int y = this.labelTitle.Top + this.labelTitle.Height + 5;
			this.richTextOut.SetBounds (1, y,
					this.ClientRectangle.Width - 2,
					this.ClientRectangle.Height - y - 1);
		}

		private void printDocumentHelp_PrintPage
			(object sender, PrintPageEventArgs ev)
		{
			float linesPerPage = 0;
			float yPos = 0;
			int count = 0;
			float leftMargin = ev.MarginBounds.Left;
			float topMargin = ev.MarginBounds.Top;
			string line = null;

			/* Calculate the lines per page on the basis of the height of
				the page and the height of the font. */
			Font myFont = this.helpTextOut.Font;
			SolidBrush myBrush = new SolidBrush (Color.Black);

			// Page capacity is the margin height divided by one line's height; for example 900
			// units over a 15-unit line gives 60 lines.
			linesPerPage = ev.MarginBounds.Height/myFont.GetHeight (ev.Graphics);

			/* Print each line of the file. */
			while ((count < linesPerPage) &&
				((line = stringReader.ReadLine ()) != null)) {
				yPos = topMargin + (count * myFont.GetHeight (ev.Graphics));
				ev.Graphics.DrawString (line, myFont, myBrush,
					leftMargin, yPos, new StringFormat ());
				count++;
				}

			/* If more lines exist, print another page. */
			if (line != null)
				ev.HasMorePages = true;
			else {
				ev.HasMorePages = false;
				// Rewinding the reader after the last page lets a later preview or print start
				// again from the first line.
				this.stringReader = new StringReader (this.helpTextOut.Text);
			}

			myBrush.Dispose ();
		}

		private void menuPrintPreview_Click (object sender, System.EventArgs e)
		{
			try {
				// Preview renders pages through the same PrintPage handler, so the shared reader
				// must start from the top here as well.
				this.stringReader = new StringReader (this.helpTextOut.Text);

			 	this.printPreviewDialog.Document = this.printDocumentHelp;
			 	this.printPreviewDialog.FormBorderStyle =
					System.Windows.Forms.FormBorderStyle.Fixed3D;
			 	this.printPreviewDialog.ShowDialog ();

			} catch (Exception err) {
			 	System.Console.WriteLine (err.Message.ToString ());
				Common.ReportError ("menuPrintPreview_Click", err.Message);
			}
		}
		private void richTextOut_KeyDown (object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape) {
				// Escape closes the window and takes it off the open-help count.
				Global.helpUp--;
				Dispose (true);
			}

			if (e.KeyCode == Keys.F2) {
				this.buttonFindUp_Click (sender, e);
			}
			if (e.KeyCode == Keys.F3 || e.KeyCode == Keys.Return) {
				this.buttonFind_Click (sender, e);
			}

			// Ctrl+F copies the selection, cut at its first line break, into the find box and
			// selects it there, so typing replaces it and Enter searches.
			if (e.KeyCode == Keys.F && e.Control) {
				string findStart = this.helpTextOut.SelectedText;
				int nl = findStart.IndexOf ("\n");
				if (nl >= 0) {
					findStart = findStart.Substring (0, nl);
				}
				this.textBoxFind.Text = findStart;
				this.textBoxFind.Select (0, findStart.Length);
				this.textBoxFind.Focus ();
			}
		}

		/// <summary>
		/// Returns the index of the first match of searchText within searchStart..searchEnd, or -1;
		/// an empty string, a negative start, or an end that is neither -1 nor past the start gives
		/// -1 without searching.
		/// </summary>
		public int FindMyText(string searchText, int searchStart, int searchEnd)
        {
            int foundPos = -1;

            // Ensure that a search string and a valid starting point are specified.
            if (searchText.Length > 0 && searchStart >= 0)
            {
                // Ensure that a valid ending value is provided.
                if (searchEnd > searchStart || searchEnd == -1)
                {
                    // Obtain the location of the search string in richTextOut.
                    int indexToText = richTextOut.Find(searchText, searchStart, searchEnd, RichTextBoxFinds.None);
                    // Determine whether the text was found in richTextOut.
                    if (indexToText >= 0)
                    {
                        foundPos = indexToText;
                    }
                }
            }
            // Return the index to the specified search text.
            return foundPos;
        }
        /// <summary>
        /// Same checks as FindMyText, but the Reverse option returns the last match in the range
        /// instead of the first.
        /// </summary>
        public int FindMyTextUp(string searchText, int searchStart, int searchEnd)
        {
            int foundPos = -1;

            // Ensure that a search string and a valid starting point are specified.
            if (searchText.Length > 0 && searchStart >= 0)
            {
                // Ensure that a valid ending value is provided.
                if (searchEnd > searchStart || searchEnd == -1)
                {
                    // Obtain the location of the search string in richTextOut.
                    int indexToText = richTextOut.Find(searchText, searchStart, searchEnd,
						RichTextBoxFinds.Reverse);
                    // Determine whether the text was found in richTextOut.
                    if (indexToText >= 0)
                    {
                        foundPos = indexToText;
                    }
                }
            }
            // Return the index to the specified search text.
            return foundPos;
        }

		private void buttonFind_Click(object sender, System.EventArgs e)
		{
			int findPos = -1;
			this.helpTextOut.Focus ();

			/* get find string */
			if (this.textBoxFind.Text != "") {
				this.findSt = this.textBoxFind.Text;
			}
			// With both the find box and the stored string empty there is nothing to search, so
			// the handler stops after only moving focus.
			int slen = this.findSt.Length;
			if (slen == 0)
				return;

			int stotal = this.helpTextOut.Text.Length;
			int sposMid = this.helpTextOut.SelectionStart;
			// Searching from one past the current selection start skips the match already
			// selected; when that start equals the text length the first search is skipped, since
			// FindMyText needs an end greater than the start.
			int sstart = Math.Min (sposMid + 1, stotal);
			if (sstart != stotal)
				findPos = FindMyText (this.findSt, sstart, stotal);

			if (findPos < 0) {
				// The wrapped search runs from the top to the end of the current match so that
				// match can be found again; for text length 100, caret 40 and a 4-letter string,
				// the first search covers 41..100 and the wrap covers 0..44.
				int send = Math.Min (sposMid + slen, stotal);
				findPos = FindMyText (findSt, 0, send);
				if (findPos >= 0)
					Sound.Play ("Wrap.wav");
				else
					Sound.Play ("NotFound.wav");

			} else {
				// A short 277 Hz tone marks a match found without wrapping.
				TryBeep (277, 50);
			}

			if (findPos >= 0) {
				this.helpTextOut.Select (findPos, slen);
				this.helpTextOut.Focus ();
			}
		}

		private void buttonFindUp_Click (object sender, System.EventArgs e)
		{
			int findPos = -1;
			this.helpTextOut.Focus ();

			/* get find string */
			if (this.textBoxFind.Text != "") {
				this.findSt = this.textBoxFind.Text;
			}
			int slen = this.findSt.Length;
			if (slen == 0)
				return;

			int stotal = this.helpTextOut.Text.Length;
			// sposMid is the end of the current match; the backward range 0..sposMid-1 stops one
			// short of it, so with caret 40 and a 4-letter string the range 0..43 finds the
			// previous match instead of the current one.
			int sposMid = this.helpTextOut.SelectionStart + slen;
			int send = Math.Max (sposMid - 1, 0);
			// A range ending at 0 would be rejected by FindMyTextUp, so the first search is
			// skipped and the wrap handles it.
			if (send != 0)
				findPos = FindMyTextUp (this.findSt, 0, send);

			if (findPos < 0) {
				// Wrapping searches from the current match's start to the end of the text, and
				// Reverse picks the last match there, which is the current match when no later one
				// exists.
				int sstart = Math.Max (sposMid - slen, 0);
				findPos = FindMyTextUp (this.findSt, sstart, stotal);
				if (findPos >= 0)
					Sound.Play ("Wrap.wav");
				else
					Sound.Play ("NotFound.wav");

			} else {
				// A higher 554 Hz tone tells a backward hit apart from a forward one.
				TryBeep (554, 50);
			}

			if (findPos >= 0) {
				this.helpTextOut.Select (findPos, slen);
				this.helpTextOut.Focus ();
			}
		}

		/// <summary>
		/// Any exception from the native beep is swallowed so a failed tone never interrupts a
		/// search.
		/// </summary>
		private void TryBeep (int freq, int dur)
		{
			try {
				Helpers.Beep (freq, dur);
			} catch {
			}
		}

		private void timerHelp_Tick (object sender, System.EventArgs e)
		{
			// Once the main form has gone, the help window removes itself from the count and
			// closes on the next tick.
			if (!Global.runFormUp) {
				Global.helpUp--;
				Dispose (true);
			}
		}

		private void HelpForm_Closing (object sender, System.ComponentModel.CancelEventArgs e)
		{
			Global.helpUp--;
		}

		/// <summary>
		/// Native entry points for sound output, used by Sound.Play and TryBeep.
		/// </summary>
		internal class Helpers
		{	/* help for PlaySound */

			[DllImport ("winmm.dll", EntryPoint = "PlaySound")]
			public static extern bool PlaySound (string szSound,
				IntPtr hMod, PlaySoundFlags flags);

			[DllImport("kernel32.dll", EntryPoint = "Beep")]
			public static extern bool Beep (int freq, int dur);

			/// <summary>
			/// Marked as flags so values can be combined with |, as Sound.Play does.
			/// </summary>
			[Flags]
			public enum PlaySoundFlags : int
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
		{	/* to use:  Sound.Play("SoundFileName.wav"); */

			/// <summary>
			/// SND_ASYNC returns at once while the sound plays, and SND_FILENAME makes the argument
			/// a file path; any failure of the native call is swallowed, so a missing sound never
			/// stops a search.
			/// </summary>
			public static void Play (string strFileName)
			{	/* play sounds asynchronously */
				try {
					HelpForm.Helpers.PlaySound (strFileName, IntPtr.Zero,
						HelpForm.Helpers.PlaySoundFlags.SND_ASYNC |
						HelpForm.Helpers.PlaySoundFlags.SND_FILENAME);
				} catch {
				}
			}
		}
	}
}
