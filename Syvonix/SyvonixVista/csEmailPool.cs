using SyvonixCommon;
using SyvonixExchange;
using SyvonixUsers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using AppContext = SyvonixCommon.AppContext;

namespace SyvonixVista
{
	/// <summary>
	/// The mailing pool: pairs of a user and a mail template to send. StartEmailing sends each pair not yet sent
	/// through System.Net.Mail, to the SMTP host of the settings, or to the pickup folder when no host is set.
	/// </summary>
	public class csEmailPool
	{
		public event Action<IMailTemplate, User> OnSend;
		public event Action OnSendSuccessfully;
		public event Action<string> OnSendFailed;
		public event Action OnRefresh;
		public event Action OnStopped;

		private class Item
		{
			public User User;
			public IMailTemplate Email;
			public bool Sent;
		}

		private readonly List<Item> m_Items = new List<Item>();

		public int ItemCount
		{
			get { return m_Items.Count; }
		}

		public User get_Users(int Index)
		{
			return m_Items[Index].User;
		}

		public IMailTemplate get_Emails(int Index)
		{
			return m_Items[Index].Email;
		}

		/// <summary>
		/// Adds the mail template EmailId for each user id of Items (the items already sent leave the pool);
		/// returns the number of items added. An unknown template or user is logged and not added.
		/// </summary>
		public int Add(string[] Items, int EmailId)
		{
			m_Items.RemoveAll(i => i.Sent);
			IMailTemplate email = MailTemplate.GetMailTemplate(EmailId);
			if (email == null)
			{
				csLog.Trace(csLog.eType.Error, "Mailing", "The mail template '" + EmailId + "' does not exist.", "SyvonixVista.csEmailPool.Add()");
				return 0;
			}
			int added = 0;
			foreach (string item in Items)
			{
				User user = User.GetUser(Converter.ToInt(item));
				if (user == null)
					csLog.Trace(csLog.eType.Error, "Mailing", "The user '" + item + "' does not exist.", "SyvonixVista.csEmailPool.Add()");
				else if (!m_Items.Exists(i => i.User.Id == user.Id && i.Email.Id == email.Id))
				{
					m_Items.Add(new Item { User = user, Email = email });
					added++;
				}
			}
			return added;
		}

		public void Refresh()
		{
			OnRefresh?.Invoke();
		}

		/// <summary>Sends each item not yet sent; true when none failed.</summary>
		public bool StartEmailing()
		{
			bool success = true;
			foreach (Item item in m_Items.ToArray())
			{
				if (item.Sent)
					continue;
				item.Sent = true;
				OnSend?.Invoke(item.Email, item.User);
				try
				{
					using (SmtpClient client = CreateClient())
					using (MailMessage message = new MailMessage(AppSettings.GetInstance()[AppSettings.eTasksKey.MailFrom], item.User.Email, item.Email.Subject, item.Email.Body))
						client.Send(message);
					OnSendSuccessfully?.Invoke();
				}
				catch (Exception e)
				{
					success = false;
					csLog.Trace(csLog.eType.Error, "Mailing", "The mail '" + item.Email.Name + "' to the user '" + item.User.Name + "' failed: " + e.Message, "SyvonixVista.csEmailPool.StartEmailing()");
					OnSendFailed?.Invoke(e.Message);
				}
			}
			OnStopped?.Invoke();
			return success;
		}

		private static SmtpClient CreateClient()
		{
			AppSettings settings = AppSettings.GetInstance();
			string host = settings[AppSettings.eTasksKey.SmtpServer];
			if (!string.IsNullOrEmpty(host))
				return new SmtpClient(host, Converter.ToInt(settings[AppSettings.eTasksKey.SmtpPort] ?? "25"));
			string folder = Path.Combine(AppContext.ApplicationPath ?? ".", settings[AppSettings.eTasksKey.MailPickupDirectory] ?? "mails");
			Directory.CreateDirectory(folder);
			return new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = folder };
		}
	}
}
