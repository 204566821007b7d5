using SyvonixDAL;
using System.Data;

namespace SyvonixExchange
{
	/// <summary>A mail that the product sends to its users (table AV_MailTemplates).</summary>
	public interface IMailTemplate
	{
		int Id { get; }
		string Name { get; }
		string Subject { get; }
		string Body { get; }
	}

	public class MailTemplate : IMailTemplate
	{
		public int Id { get; private set; }
		public string Name { get; private set; }
		public string Subject { get; private set; }
		public string Body { get; private set; }

		/// <summary>The mail template of this id, null when there is none (or it is deleted).</summary>
		public static IMailTemplate GetMailTemplate(int MailTemplateId)
		{
			using (Query q = QueryFactory.GetQuery())
			{
				DataTable t = q.LastException == null ? q.GetSchemaTable("SELECT MailTemplateId, Name, Subject, Body FROM AV_MailTemplates WHERE MailTemplateId=? AND isDeleted=0", MailTemplateId) : null;
				if (t == null || t.Rows.Count == 0)
					return null;
				DataRow r = t.Rows[0];
				return new MailTemplate { Id = System.Convert.ToInt32(r["MailTemplateId"]), Name = r["Name"] as string ?? "", Subject = r["Subject"] as string ?? "", Body = r["Body"] as string ?? "" };
			}
		}
	}
}
