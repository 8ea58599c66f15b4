/*
 * Lets the user pick mail accounts from a checklist and hands the choice back through public
 * fields. Rows come either from the contacts passed to the constructor or from a text file of
 * name,address lines chosen on the second tab. Both paths keep the list view rows and the two
 * private name and account lists in the same order. Load copies the checked rows into strUserName
 * and strAccountsSelected, sets iButtonPressed to 2 and closes, while a confirmed cancel sets it
 * to 1. When the list is empty on first showing, or after a file load, an information message
 * appears and a web page opens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using Aspose.Email.Mapi;
using Aspose.Email.PersonalInfo;
using Aspose.Email;

namespace CallaNo
{
	public class SearchMails : Form
	{
		/// <summary>
		/// Set by the constructor; the values 25 and 26 switch the tab caption, label and messages
		/// to their file wording.
		/// </summary>
		public int iListViewSelectedIndex = -1;
		/// <summary>
		/// Stays -1 until the dialog closes through Load (2) or a confirmed cancel (1), so callers
		/// should read it after the form closes.
		/// </summary>
		public int iButtonPressed = -1;
		public string strMessageBoxCaption;
		public List<string> strUserName = new List<string>();
		public List<string> strAccountsSelected = new List<string>();
		/// <summary>
		/// Entry i of this list and of strListedAccounts matches row i of mailsToSelect; Load_Click
		/// depends on that, so rows must be added or removed together with both lists.
		/// </summary>
		private List<string> strListedNames = new List<string>();
		private List<string> strListedAccounts = new List<string>();
		private List<string> strMails = new List<string>();
		/// <summary>
		/// Every message passed to BuildList is appended here, in call order.
		/// </summary>
		private List<MapiMessage> mailSaved = new List<MapiMessage>();
		private int recovered;
		private Thread ThreadGetData;
		private IContainer components = null;
		private ImageList imageList1;
		private ContextMenuStrip contextMenuStrip1;
		private SaveFileDialog saveFileDialog1;
		private ListView mailsToSelect;
		private Label label4;
		private TextBox fileToRead;
		private Button LoadFile;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private Button Load;
		private Button Cancel;
		private CheckBox checkAll;
		private Label lnklOpenFile;
		private TabControl tabControl1;
		private TabPage tabPageListMainBoxes;
		private TabPage tabPageOpenFile;
		private OpenFileDialog openFileDialog1;

		public SearchMails(Contact[] MailboxesAdmin, int iListViewIndex)
		{
			this.InitializeComponent();
			try
			{
				this.iListViewSelectedIndex = iListViewIndex;
				if (this.iListViewSelectedIndex == 25 || this.iListViewSelectedIndex == 26)
				{
					this.tabPageListMainBoxes.Text = "PST File";
					this.label4.Text = "Inform the folder that will be scanned";
				}
			}
			catch
			{
			}
			try
			{
				if (MailboxesAdmin != null && MailboxesAdmin.Length > 0)
				{
					this.mailsToSelect.Items.Clear();
					this.strListedAccounts.Clear();
					this.strListedNames.Clear();
					for (int i = 0; i < MailboxesAdmin.Length; i++)
					{
						try
						{
							string text = ((MailAddress)MailboxesAdmin[i].EmailAddresses[0]).Address;
							ListViewItem listViewItem = new ListViewItem();
							string[] array = text.Split(new char[]
							{
								','
							});
							listViewItem.Text = MailboxesAdmin[i].DisplayName;
							listViewItem.SubItems.Add(array[0]);
							// A row is added only if no existing row has the same display name and
							// address, so repeated contacts appear once and the parallel lists
							// stay aligned.
							if (!this.mailsToSelect.Items.Cast<ListViewItem>().Any(x => x.Text == listViewItem.Text && x.SubItems[1].Text == array[0]))
							{
								this.strListedAccounts.Add(array[0]);
								this.strListedNames.Add(MailboxesAdmin[i].DisplayName);
								ListViewItem listViewItem2 = this.mailsToSelect.Items.Add(listViewItem);
								listViewItem2.ImageIndex = 2;
							}
						}
						catch
						{
						}
					}
				}
			}
			catch
			{
			}
		}

		private void Cancel_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Builds a row for one message: image 0 if it has at least one attachment, otherwise 1,
		/// then delivery date and time, sender, recipients and subject as subitems. The item text
		/// stays empty. If reading a property throws, the partly filled item is still returned.
		/// </summary>
		public ListViewItem BuildList(MapiMessage mail)
		{
			this.mailSaved.Add(mail);
			ListViewItem listViewItem = new ListViewItem();
			try
			{
				if (mail.Attachments.Count >= 1)
				{
					listViewItem.ImageIndex = 0;
				}
				else
				{
					listViewItem.ImageIndex = 1;
				}
				listViewItem.SubItems.Add(mail.DeliveryTime.ToLongDateString() + " - " + mail.DeliveryTime.ToLongTimeString());
				listViewItem.SubItems.Add(mail.SenderName);
				listViewItem.SubItems.Add(mail.DisplayTo.ToString());
				listViewItem.SubItems.Add(mail.Subject);
			}
			catch (Exception)
			{
			}
			return listViewItem;
		}

		/// <summary>
		/// Disposes the designer container, which owns the image list and context menu, before the
		/// base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Image list positions 0, 1 and 2 set here are the ImageIndex values used by BuildList and
		/// by the account rows.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(SearchMails));
			this.contextMenuStrip1 = new ContextMenuStrip(this.components);
			this.imageList1 = new ImageList(this.components);
			this.saveFileDialog1 = new SaveFileDialog();
			this.mailsToSelect = new ListView();
			this.columnHeader1 = new ColumnHeader();
			this.columnHeader2 = new ColumnHeader();
			this.label4 = new Label();
			this.fileToRead = new TextBox();
			this.LoadFile = new Button();
			this.openFileDialog1 = new OpenFileDialog();
			this.Load = new Button();
			this.Cancel = new Button();
			this.checkAll = new CheckBox();
			this.lnklOpenFile = new Label();
			this.tabControl1 = new TabControl();
			this.tabPageListMainBoxes = new TabPage();
			this.tabPageOpenFile = new TabPage();
			this.tabControl1.SuspendLayout();
			this.tabPageListMainBoxes.SuspendLayout();
			this.tabPageOpenFile.SuspendLayout();
			this.SuspendLayout();
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new Size(61, 4);
			this.imageList1.ImageStream = (ImageListStreamer)componentResourceManager.GetObject("imageList1.ImageStream");
			this.imageList1.TransparentColor = Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "attached.ico");
			this.imageList1.Images.SetKeyName(1, "675312.ico");
			this.imageList1.Images.SetKeyName(2, "kdeprint_user.ico");
			this.mailsToSelect.AllowColumnReorder = true;
			this.mailsToSelect.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.mailsToSelect.BorderStyle = BorderStyle.FixedSingle;
			this.mailsToSelect.CheckBoxes = true;
			this.mailsToSelect.Columns.AddRange(new ColumnHeader[]
			{
				this.columnHeader1,
				this.columnHeader2
			});
			this.mailsToSelect.ContextMenuStrip = this.contextMenuStrip1;
			this.mailsToSelect.Font = new Font("Microsoft Sans Serif", 10.2f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.mailsToSelect.FullRowSelect = true;
			this.mailsToSelect.GridLines = true;
			this.mailsToSelect.ImeMode = ImeMode.NoControl;
			this.mailsToSelect.Location = new Point(20, 41);
			this.mailsToSelect.Margin = new Padding(4);
			this.mailsToSelect.MultiSelect = false;
			this.mailsToSelect.Name = "mailsToSelect";
			this.mailsToSelect.ShowItemToolTips = true;
			this.mailsToSelect.Size = new Size(843, 464);
			this.mailsToSelect.SmallImageList = this.imageList1;
			this.mailsToSelect.TabIndex = 20;
			this.mailsToSelect.UseCompatibleStateImageBehavior = false;
			this.mailsToSelect.View = View.Details;
			this.mailsToSelect.ItemActivate += new EventHandler(this.mailsToSelect_ItemActivate);
			this.columnHeader1.Text = "Nome";
			this.columnHeader1.Width = 360;
			this.columnHeader2.Text = "Email";
			this.columnHeader2.Width = 460;
			this.label4.AutoSize = true;
			this.label4.BackColor = Color.Transparent;
			this.label4.Font = new Font("Microsoft Sans Serif", 10.8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.label4.ForeColor = Color.Navy;
			this.label4.Location = new Point(16, 35);
			this.label4.Margin = new Padding(4, 0, 4, 0);
			this.label4.Name = "label4";
			this.label4.Size = new Size(610, 23);
			this.label4.TabIndex = 23;
			this.label4.Text = "Check or inform the location of the PST file that will be opened";
			this.fileToRead.BackColor = Color.White;
			this.fileToRead.Font = new Font("Microsoft Sans Serif", 10.2f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.fileToRead.Location = new Point(20, 68);
			this.fileToRead.Margin = new Padding(4);
			this.fileToRead.Multiline = true;
			this.fileToRead.Name = "fileToRead";
			this.fileToRead.Size = new Size(738, 44);
			this.fileToRead.TabIndex = 133;
			this.LoadFile.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.LoadFile.BackColor = Color.Azure;
			this.LoadFile.FlatAppearance.BorderColor = Color.Black;
			this.LoadFile.FlatAppearance.BorderSize = 0;
			this.LoadFile.Font = new Font("Microsoft Sans Serif", 10.8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.LoadFile.ForeColor = Color.Black;
			this.LoadFile.Image = (Image)componentResourceManager.GetObject("LoadFile.Image");
			this.LoadFile.Location = new Point(767, 66);
			this.LoadFile.Margin = new Padding(4);
			this.LoadFile.Name = "LoadFile";
			this.LoadFile.Size = new Size(76, 48);
			this.LoadFile.TabIndex = 135;
			this.LoadFile.UseVisualStyleBackColor = false;
			this.LoadFile.Click += new EventHandler(this.LoadFile_Click);
			this.openFileDialog1.Filter = "PST Configuration File (*.pst)|*.pst";
			this.Load.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.Load.BackColor = Color.SteelBlue;
			this.Load.Font = new Font("Microsoft Sans Serif", 13.8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.Load.ForeColor = Color.White;
			this.Load.ImageKey = "kwrite.png";
			this.Load.Location = new Point(557, 599);
			this.Load.Margin = new Padding(4);
			this.Load.Name = "Load";
			this.Load.Size = new Size(170, 53);
			this.Load.TabIndex = 141;
			this.Load.Text = "&Load";
			this.Load.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.Load.UseVisualStyleBackColor = false;
			this.Load.Click += new EventHandler(this.Load_Click);
			this.Cancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.Cancel.BackColor = Color.SteelBlue;
			this.Cancel.Font = new Font("Microsoft Sans Serif", 13.8f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.Cancel.ForeColor = Color.Gold;
			this.Cancel.ImageKey = "kwrite.png";
			this.Cancel.Location = new Point(746, 599);
			this.Cancel.Margin = new Padding(4);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new Size(170, 53);
			this.Cancel.TabIndex = 140;
			this.Cancel.Text = "&Cancel";
			this.Cancel.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.Cancel.UseVisualStyleBackColor = false;
			this.Cancel.Click += new EventHandler(this.Cancel_Click_1);
			this.checkAll.AutoSize = true;
			this.checkAll.BackColor = Color.Transparent;
			this.checkAll.Font = new Font("Microsoft Sans Serif", 10.2f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.checkAll.Location = new Point(20, 13);
			this.checkAll.Name = "checkAll";
			this.checkAll.Size = new Size(179, 24);
			this.checkAll.TabIndex = 142;
			this.checkAll.Text = "Select All Accounts";
			this.checkAll.UseVisualStyleBackColor = false;
			this.checkAll.CheckedChanged += new EventHandler(this.checkAll_CheckedChanged);
			this.lnklOpenFile.Cursor = Cursors.Hand;
			this.lnklOpenFile.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lnklOpenFile.ForeColor = Color.Blue;
			this.lnklOpenFile.Location = new Point(16, 130);
			this.lnklOpenFile.Margin = new Padding(4, 0, 4, 0);
			this.lnklOpenFile.Name = "lnklOpenFile";
			this.lnklOpenFile.Size = new Size(315, 27);
			this.lnklOpenFile.TabIndex = 143;
			this.lnklOpenFile.Text = "Access the Support Forum to learn more about this";
			this.lnklOpenFile.Click += new EventHandler(this.lnklOpenFile_Click);
			this.tabControl1.Controls.Add(this.tabPageListMainBoxes);
			this.tabControl1.Controls.Add(this.tabPageOpenFile);
			this.tabControl1.Font = new Font("Microsoft Sans Serif", 10.8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.tabControl1.Location = new Point(24, 24);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new Size(892, 554);
			this.tabControl1.TabIndex = 144;
			this.tabPageListMainBoxes.BackColor = Color.LightCyan;
			this.tabPageListMainBoxes.Controls.Add(this.checkAll);
			this.tabPageListMainBoxes.Controls.Add(this.mailsToSelect);
			this.tabPageListMainBoxes.Location = new Point(4, 31);
			this.tabPageListMainBoxes.Name = "tabPageListMainBoxes";
			this.tabPageListMainBoxes.Padding = new Padding(3);
			this.tabPageListMainBoxes.Size = new Size(884, 519);
			this.tabPageListMainBoxes.TabIndex = 0;
			this.tabPageListMainBoxes.Text = "List main mailboxes";
			this.tabPageOpenFile.BackColor = Color.LightCyan;
			this.tabPageOpenFile.Controls.Add(this.lnklOpenFile);
			this.tabPageOpenFile.Controls.Add(this.label4);
			this.tabPageOpenFile.Controls.Add(this.fileToRead);
			this.tabPageOpenFile.Controls.Add(this.LoadFile);
			this.tabPageOpenFile.ForeColor = Color.Navy;
			this.tabPageOpenFile.Location = new Point(4, 31);
			this.tabPageOpenFile.Name = "tabPageOpenFile";
			this.tabPageOpenFile.Padding = new Padding(3);
			this.tabPageOpenFile.Size = new Size(884, 519);
			this.tabPageOpenFile.TabIndex = 1;
			this.tabPageOpenFile.Text = "Open a PST file";
			this.AutoScaleDimensions = new SizeF(8f, 16f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.AliceBlue;
			base.ClientSize = new Size(947, 671);
			base.Controls.Add(this.tabControl1);
			base.Controls.Add(this.Load);
			base.Controls.Add(this.Cancel);
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.Margin = new Padding(4);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.MinimumSize = new Size(859, 718);
			base.Name = "SearchMails";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "List of e-mail boxes to discover";
			base.Load += new EventHandler(this.SearchMails_Load);
			base.Shown += new EventHandler(this.SearchMails_Shown);
			this.tabControl1.ResumeLayout(false);
			this.tabPageListMainBoxes.ResumeLayout(false);
			this.tabPageListMainBoxes.PerformLayout();
			this.tabPageOpenFile.ResumeLayout(false);
			this.tabPageOpenFile.PerformLayout();
			this.ResumeLayout(false);
		}

		private void LoadFile_Click(object sender, EventArgs e)
		{
			try
			{
				DialogResult dialogResult = this.openFileDialog1.ShowDialog();
				if (dialogResult != DialogResult.Cancel)
				{
					this.fileToRead.Text = this.openFileDialog1.FileName;
					try
					{
						// The file is read before anything is cleared, so a read failure shows its
						// message and leaves the earlier rows in place.
						string[] array = File.ReadAllLines(this.fileToRead.Text);
						this.mailsToSelect.Items.Clear();
						this.strListedAccounts.Clear();
						this.strListedNames.Clear();
						string[] array2 = array;
						for (int i = 0; i < array2.Length; i++)
						{
							string s = array2[i];
							ListViewItem listViewItem = new ListViewItem();
							string[] array3 = s.Split(new char[]
							{
								','
							});
							if (array3.Length == 2)
							{
								listViewItem.Text = array3[0];
								listViewItem.SubItems.Add(array3[1]);
								if (!this.mailsToSelect.Items.Cast<ListViewItem>().Any(x => x.Text == array3[0] && x.SubItems[1].Text == array3[1]))
								{
									this.strListedNames.Add(array3[0]);
									this.strListedAccounts.Add(array3[1]);
									ListViewItem listViewItem2 = this.mailsToSelect.Items.Add(listViewItem);
									listViewItem2.ImageIndex = 2;
								}
							}
						}
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message, this.strMessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
			}
			catch
			{
			}
			// This check also runs when the file dialog was cancelled, so an empty list still
			// triggers the message and the web page.
			if (this.mailsToSelect.Items.Count == 0)
			{
				if (this.iListViewSelectedIndex == 25 || this.iListViewSelectedIndex == 26)
				{
					MessageBox.Show("No PST file found! We recommend that you use the Microsoft Outlook (PST) option to capture your main mail boxes, as not in this way it is possible to list the main boxes of the formats: PST and NSF (Lotus Notes)", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					MessageBox.Show("No PST file found! In this way it is not possible to scan the Lotus Notes format (NSF), but only the PST and EML", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				Process.Start(new ProcessStartInfo("http://pst-discovery.example/discoverpst"));
			}
			else
			{
				// Switching to the first tab shows the rows just loaded.
				this.tabControl1.SelectedIndex = 0;
			}
		}

		private void Cancel_Click_1(object sender, EventArgs e)
		{
			string text = "Are you sure you want to cancel the operation?";
			MessageBoxButtons buttons = MessageBoxButtons.YesNo;
			// The Cancel button asks whether to cancel the operation, and only a Yes answer closes
			// the dialog.
			DialogResult dialogResult = MessageBox.Show(text, this.strMessageBoxCaption, buttons, MessageBoxIcon.Question);
			if (dialogResult == DialogResult.Yes)
			{
				base.Close();
				this.iButtonPressed = 1;
			}
		}

		private void Load_Click(object sender, EventArgs e)
		{
			this.strAccountsSelected.Clear();
			this.strUserName.Clear();
			// Reads the parallel lists by row index, so row i must match entry i of both lists.
			for (int i = 0; i < this.mailsToSelect.Items.Count; i++)
			{
				if (this.mailsToSelect.Items[i].Checked)
				{
					this.strUserName.Add(this.strListedNames[i]);
					this.strAccountsSelected.Add(this.strListedAccounts[i]);
				}
			}
			if (this.strAccountsSelected.Count > 0)
			{
				this.iButtonPressed = 2;
				base.Close();
			}
			else
			{
				string text = string.Empty;
				// Message wording follows the same 25 and 26 rule as the constructor.
				if (this.iListViewSelectedIndex != 25 && this.iListViewSelectedIndex != 26)
				{
					text = "Please check one account at least, in order to proceed the search!";
				}
				else
				{
					text = "Please check one PST File at least, in order to proceed the search!";
				}
				MessageBoxButtons buttons = MessageBoxButtons.OK;
				MessageBox.Show(text, this.strMessageBoxCaption, buttons, MessageBoxIcon.Exclamation);
			}
		}

		private void checkAll_CheckedChanged(object sender, EventArgs e)
		{
			int i;
			// Applies the box state to every row, checking or unchecking all of them.
			if (this.checkAll.Checked)
			{
				for (i = 0; i < this.mailsToSelect.Items.Count; i++)
				{
					this.mailsToSelect.Items[i].Checked = true;
				}
			}
			else
			{
				for (i = 0; i < this.mailsToSelect.Items.Count; i++)
				{
					this.mailsToSelect.Items[i].Checked = false;
				}
			}
		}

		private void lnklOpenFile_Click(object sender, EventArgs e)
		{
			Process.Start(new ProcessStartInfo("http://support-forum.example/list-discoverpstpm/"));
		}

		private void SearchMails_Load(object sender, EventArgs e)
		{
		}

		private void mailsToSelect_ItemActivate(object sender, EventArgs e)
		{
		}

		private void SearchMails_Shown(object sender, EventArgs e)
		{
			// Repeats the empty-list check from the end of LoadFile_Click once, when the form
			// first appears; with no contacts passed in, it fires at once.
			if (this.mailsToSelect.Items.Count == 0)
			{
				if (this.iListViewSelectedIndex == 25 || this.iListViewSelectedIndex == 26)
				{
					MessageBox.Show("No PST file found! We recommend that you use the Microsoft Outlook (PST) option to capture your main mail boxes, as not in this way it is possible to list the main boxes of the formats: PST and NSF (Lotus Notes)", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					MessageBox.Show("No PST file found! In this way it is not possible to scan the Lotus Notes format (NSF), but only the PST and EML", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				Process.Start(new ProcessStartInfo("http://pst-discovery.example/discoverpst"));
			}
		}
	}
}
