/*
 * An about box whose labels are filled from Global when it is built, replacing the placeholder
 * texts that InitializeComponent sets. Common.aboutUp is true from construction until the form
 * closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MyNamespace
{
	/// <summary>
	/// About box: the program's title, names, version, author, address and the system it runs on.
	/// Shown with ShowDialog from the run window's Help menu.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label labelAddress;
		private System.Windows.Forms.Label labelAuthor;
		private System.Windows.Forms.Label labelName1;
		private System.Windows.Forms.Label labelName2;
		private System.Windows.Forms.Label labelSystem;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelVersion;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public AboutForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// This is cleared in AboutForm_Closing. A modal close by OK, by Esc or by the close
			// box raises Closing.
			Common.aboutUp = true;
			// These texts must come after InitializeComponent, which would otherwise overwrite
			// them with its placeholders.
			this.Text = "About " + Global.title;
			labelTitle.Text = Global.title;
			labelName1.Text = Global.name1;
			labelName2.Text = Global.name2;
			labelVersion.Text = Global.version;
			labelAuthor.Text = Global.author;
			labelAddress.Text = Global.address;
			labelSystem.Text = Global.system;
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
			this.labelName1 = new System.Windows.Forms.Label();
			this.labelName2 = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelAuthor = new System.Windows.Forms.Label();
			this.labelAddress = new System.Windows.Forms.Label();
			this.labelSystem = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.Location = new System.Drawing.Point(16, 12);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(384, 24);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = "<App.Title>";
			// 
			// labelName1
			// 
			this.labelName1.Location = new System.Drawing.Point(16, 44);
			this.labelName1.Name = "labelName1";
			this.labelName1.Size = new System.Drawing.Size(384, 16);
			this.labelName1.TabIndex = 1;
			this.labelName1.Text = "<Product>";
			// 
			// labelName2
			// 
			this.labelName2.Location = new System.Drawing.Point(16, 64);
			this.labelName2.Name = "labelName2";
			this.labelName2.Size = new System.Drawing.Size(384, 16);
			this.labelName2.TabIndex = 2;
			this.labelName2.Text = "<Description>";
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(16, 84);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(384, 16);
			this.labelVersion.TabIndex = 3;
			this.labelVersion.Text = "<Version>";
			// 
			// labelAuthor
			// 
			this.labelAuthor.Location = new System.Drawing.Point(16, 104);
			this.labelAuthor.Name = "labelAuthor";
			this.labelAuthor.Size = new System.Drawing.Size(384, 16);
			this.labelAuthor.TabIndex = 4;
			this.labelAuthor.Text = "<Copyright>";
			// 
			// labelAddress
			// 
			this.labelAddress.Location = new System.Drawing.Point(16, 124);
			this.labelAddress.Name = "labelAddress";
			this.labelAddress.Size = new System.Drawing.Size(384, 16);
			this.labelAddress.TabIndex = 5;
			this.labelAddress.Text = "<Trademark>";
			// 
			// labelSystem
			// 
			this.labelSystem.Location = new System.Drawing.Point(16, 152);
			this.labelSystem.Name = "labelSystem";
			this.labelSystem.Size = new System.Drawing.Size(384, 32);
			this.labelSystem.TabIndex = 6;
			this.labelSystem.Text = "<System>";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(172, 196);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 24);
			this.buttonOK.TabIndex = 7;
			this.buttonOK.Text = "OK";
			this.buttonOK.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AboutForm_KeyDown);
			// 
			// AboutForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 232);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.labelSystem);
			this.Controls.Add(this.labelAddress);
			this.Controls.Add(this.labelAuthor);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelName2);
			this.Controls.Add(this.labelName1);
			this.Controls.Add(this.labelTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About <App.Title>";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AboutForm_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AboutForm_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// This handler is wired to the KeyDown of both the form and buttonOK. KeyPreview is not
		/// set, so the focused button receives the keys rather than the form.
		/// </summary>
		private void AboutForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Esc ends ShowDialog with Cancel, as the close box does, so the run window disposes
			// the box. OK ends it through the button's DialogResult.
			if (e.KeyCode == Keys.Escape)
				this.DialogResult = DialogResult.Cancel;
		}

		private void AboutForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Common.aboutUp = false;
		}
	}
}
