// Stand-in for the parts of Aspose.Email that SearchMails uses. The real package needs a paid
// licence, so this holds the same members as plain data: nothing is read from a mailbox or a file.
using System;
using System.Collections.Generic;

namespace Aspose.Email
{
	public class MailAddress
	{
		public MailAddress(string address)
		{
			this.Address = address;
		}

		public string Address { get; set; }
	}
}

namespace Aspose.Email.PersonalInfo
{
	public class Contact
	{
		public string DisplayName { get; set; }

		// A contact with no address has an empty list, so reading item 0 throws.
		public List<MailAddress> EmailAddresses { get; } = new List<MailAddress>();
	}
}

namespace Aspose.Email.Mapi
{
	public class MapiMessage
	{
		public List<string> Attachments { get; } = new List<string>();

		public DateTime DeliveryTime { get; set; }

		public string SenderName { get; set; }

		public string DisplayTo { get; set; }

		public string Subject { get; set; }
	}
}
