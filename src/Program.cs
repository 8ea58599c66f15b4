/*
 * Turns each argument after the first into a contact, shows the SearchMails dialog modally with
 * the first argument as its list index, then prints the code of the button that closed it and one
 * "name,address" line for each selected account.
 */
using System;
using System.Linq;
using Aspose.Email;
using Aspose.Email.PersonalInfo;

namespace CallaNo
{
	internal static class Program
	{
		// Usage: CallaNo.exe <list index> ["Display Name,address" ...]; 25 and 26 mean PST files.
		[STAThread]
		private static void Main(string[] args)
		{
			Contact[] contacts = args.Skip(1).Select(delegate (string arg)
			{
				// Splitting into at most two fields leaves any later commas inside the address, so
				// "A,b,c" gives the address "b,c".
				string[] fields = arg.Split(new char[] { ',' }, 2);
				Contact contact = new Contact { DisplayName = fields[0] };
				if (fields.Length == 2)
				{
					contact.EmailAddresses.Add(new MailAddress(fields[1]));
				}
				return contact;
			}).ToArray();
			SearchMails searchMails = new SearchMails(contacts, int.Parse(args[0]));
			searchMails.ShowDialog();
			Console.WriteLine(searchMails.iButtonPressed);
			for (int i = 0; i < searchMails.strAccountsSelected.Count; i++)
			{
				Console.WriteLine(searchMails.strUserName[i] + "," + searchMails.strAccountsSelected[i]);
			}
		}
	}
}
