/*
 * Drives the SearchMails dialog through its controls, found by name, and checks what it lists and
 * hands back. Show opens the dialog without blocking so that the test can go on to read its
 * controls. Answering runs one action while a timer answers whatever modal forms it opens. The
 * tests then compare list rows, the button code and the two result lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.PersonalInfo;
using CallaNo;
using Xunit;

public class SearchMailsTests
{
	// Shows the dialog as its caller does, with one contact for each "name,address" (or "name" alone).
	private static SearchMails Show(int iListViewIndex, params string[] contacts)
	{
		SearchMails dialog = new SearchMails(contacts.Select(delegate (string text)
		{
			// Unlike the program, this splits on every comma, so "a,b,c" gives three fields and
			// that contact gets no address.
			string[] fields = text.Split(',');
			Contact contact = new Contact { DisplayName = fields[0] };
			if (fields.Length == 2)
			{
				contact.EmailAddresses.Add(new MailAddress(fields[1]));
			}
			return contact;
		}).ToArray(), iListViewIndex);
		dialog.Show();
		return dialog;
	}

	private static T Find<T>(Form dialog, string name) where T : Control
	{
		// The search covers nested controls too; indexing the first match throws if no control has
		// that name.
		return (T)dialog.Controls.Find(name, true)[0];
	}

	// Runs the action and answers each modal form it opens with the next answer: the text of the
	// button to click, or for the file dialog a path to type before clicking Open. Returns the
	// message boxes' texts.
	private static List<string> Answering(Action action, params string[] answers)
	{
		List<string> messages = new List<string>();
		int next = 0;
		// A Windows Forms timer ticks on the UI thread, and a modal form keeps pumping messages,
		// so the ticks still fire while the action is blocked inside ShowDialog.
		Timer timer = new Timer { Interval = 100 };
		timer.Tick += delegate
		{
			Form modal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
			if (modal == null)
			{
				return;
			}
			// next counts modal forms seen. With one answer, the first form takes answers[0]; a
			// second form makes next 2, is closed, and the assertion after the action then fails
			// with 1 against 2.
			if (next++ == answers.Length)
			{
				// An unexpected modal form is closed, so that the test fails instead of waiting.
				modal.Close();
				return;
			}
			string answer = answers[next - 1];
			// Mono's message box keeps its text in this private field.
			FieldInfo text = modal.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			if (text != null)
			{
				messages.Add((string)text.GetValue(modal));
			}
			// An answer starting with "/" is a path. It is typed into the plain editable combo
			// box, and the exact type check leaves out combo box subclasses.
			if (answer.StartsWith("/"))
			{
				modal.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = answer;
				answer = "Open";
			}
			modal.Controls.OfType<Button>().First(b => b.Text == answer).PerformClick();
		};
		timer.Start();
		try
		{
			action();
		}
		finally
		{
			timer.Dispose();
		}
		// This fails when fewer modal forms opened than there are answers, or when an extra form
		// had to be closed.
		Assert.Equal(answers.Length, next);
		return messages;
	}

	private static string[] Rows(ListView list)
	{
		// Each row reads "text,first subitem,image index".
		return list.Items.Cast<ListViewItem>().Select(i => i.Text + "," + i.SubItems[1].Text + "," + i.ImageIndex).ToArray();
	}

	[Fact]
	public void ListsTheContactsThatHaveAnAddress()
	{
		using (SearchMails dialog = Show(0, "Alice,alice@example.com", "No Address", "Bob,bob@example.com"))
		{
			// The contact without an address is missing from the list, and both listed rows use
			// image 2.
			Assert.Equal(new[] { "Alice,alice@example.com,2", "Bob,bob@example.com,2" }, Rows(Find<ListView>(dialog, "mailsToSelect")));
			Assert.Equal("List main mailboxes", Find<TabControl>(dialog, "tabControl1").TabPages[0].Text);
		}
		using (SearchMails dialog = Show(25, "a.pst,/data/a.pst"))
		{
			Assert.Equal("PST File", Find<TabControl>(dialog, "tabControl1").TabPages[0].Text);
			Assert.Equal("Inform the folder that will be scanned", Find<Label>(dialog, "label4").Text);
		}
	}

	[Fact]
	public void LoadsAListFile()
	{
		string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pst");
		File.WriteAllLines(file, new[] { "Ann,ann@example.com", "no address", "a,b,c", "Ben,ben@example.com" });
		try
		{
			using (SearchMails dialog = Show(0, "Old,old@example.com"))
			{
				ListView list = Find<ListView>(dialog, "mailsToSelect");
				TabControl tabs = Find<TabControl>(dialog, "tabControl1");
				Button loadFile = Find<Button>(dialog, "LoadFile");
				tabs.SelectedIndex = 1;
				// While the file is held open with no sharing, loading it fails. The message box
				// names the file, and the list keeps its old row.
				using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None))
				{
					List<string> messages = Answering(loadFile.PerformClick, file, "OK");
					Assert.Contains(file, messages.Single());
				}
				Assert.Equal(new[] { "Old,old@example.com,2" }, Rows(list));

				// Once the file is released, the path is the only answer, so no message box opens.
				// Only Ann and Ben are listed, and the dialog returns to the first tab.
				tabs.SelectedIndex = 1;
				Answering(loadFile.PerformClick, file);
				Assert.Equal(new[] { "Ann,ann@example.com,2", "Ben,ben@example.com,2" }, Rows(list));
				Assert.Equal(0, tabs.SelectedIndex);
				list.Items[1].Checked = true;
				Answering(Find<Button>(dialog, "Load").PerformClick);
				Assert.Equal(new[] { "Ben" }, dialog.strUserName);
				Assert.Equal(new[] { "ben@example.com" }, dialog.strAccountsSelected);
			}
		}
		finally
		{
			File.Delete(file);
		}
	}

	[Fact]
	public void SelectAllTicksAndClearsEveryRow()
	{
		using (SearchMails dialog = Show(0, "Alice,alice@example.com", "Bob,bob@example.com"))
		{
			ListView list = Find<ListView>(dialog, "mailsToSelect");
			CheckBox checkAll = Find<CheckBox>(dialog, "checkAll");
			// Ticking "select all" after one row is already ticked still ticks every row, and
			// clearing it unticks them all.
			list.Items[0].Checked = true;
			checkAll.Checked = true;
			Assert.All(list.Items.Cast<ListViewItem>(), i => Assert.True(i.Checked));
			checkAll.Checked = false;
			Assert.All(list.Items.Cast<ListViewItem>(), i => Assert.False(i.Checked));
		}
	}

	[Fact]
	public void LoadHandsTheTickedAccountsBack()
	{
		using (SearchMails dialog = Show(0, "Alice,alice@example.com", "Bob,bob@example.com", "Carol,carol@example.com"))
		{
			ListView list = Find<ListView>(dialog, "mailsToSelect");
			Button load = Find<Button>(dialog, "Load");
			// With no row ticked, Load shows a warning, the dialog stays open and the button code
			// stays at -1.
			Assert.Equal(new[] { "Please check one account at least, in order to proceed the search!" }, Answering(load.PerformClick, "OK"));
			Assert.True(dialog.Visible);
			Assert.Equal(-1, dialog.iButtonPressed);

			// The rows are ticked out of order, but the results come back in list order, together
			// with button code 2.
			list.Items[2].Checked = true;
			list.Items[0].Checked = true;
			Answering(load.PerformClick);
			Assert.Equal(2, dialog.iButtonPressed);
			Assert.Equal(new[] { "Alice", "Carol" }, dialog.strUserName);
			Assert.Equal(new[] { "alice@example.com", "carol@example.com" }, dialog.strAccountsSelected);
			Assert.False(dialog.Visible);
		}
		using (SearchMails dialog = Show(26, "a.pst,/data/a.pst"))
		{
			// With list index 26 the warning speaks of PST files instead of accounts.
			Assert.Equal(new[] { "Please check one PST File at least, in order to proceed the search!" }, Answering(Find<Button>(dialog, "Load").PerformClick, "OK"));
		}
	}

	[Fact]
	public void CancelClosesOnlyWhenConfirmed()
	{
		using (SearchMails dialog = Show(0, "Alice,alice@example.com"))
		{
			Button cancel = Find<Button>(dialog, "Cancel");
			// Answering No keeps the dialog open at -1, while Yes hides it and sets 1.
			Assert.Equal(new[] { "Are you sure you want to cancel the operation?" }, Answering(cancel.PerformClick, "No"));
			Assert.True(dialog.Visible);
			Assert.Equal(-1, dialog.iButtonPressed);
			Answering(cancel.PerformClick, "Yes");
			Assert.False(dialog.Visible);
			Assert.Equal(1, dialog.iButtonPressed);
		}
	}

	[Fact]
	public void BuildListDescribesAMessage()
	{
		// A null contact array is accepted here, since only BuildList is exercised.
		using (SearchMails dialog = new SearchMails(null, 0))
		{
			DateTime sent = new DateTime(2026, 3, 4, 5, 6, 7);
			MapiMessage mail = new MapiMessage { DeliveryTime = sent, SenderName = "Alice", DisplayTo = "Bob; Carol", Subject = "Report" };
			mail.Attachments.Add("report.pdf");
			ListViewItem item = dialog.BuildList(mail);
			Assert.Equal(0, item.ImageIndex);
			// The first subitem is empty, followed by the long date and long time joined by " - ",
			// the sender, the recipients and the subject. The image index is 0 when there is an
			// attachment and 1 when there is none.
			Assert.Equal(new[] { "", sent.ToLongDateString() + " - " + sent.ToLongTimeString(), "Alice", "Bob; Carol", "Report" }, item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
			Assert.Equal(1, dialog.BuildList(new MapiMessage { DisplayTo = "", Subject = "" }).ImageIndex);
		}
	}
}
