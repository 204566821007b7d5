using SyvonixDAL;
using System.Data;

namespace SyvonixUsers
{
	/// <summary>A user of the product (table AV_Users).</summary>
	public partial class User
	{
		public int Id { get; private set; }
		public string Name { get; private set; }
		public string Email { get; private set; }

		/// <summary>Loads the user of this id from AV_Users.</summary>
		public User(int UserId)
		{
			Id = UserId;
			DbObjectComposite row = DbObjectComposite.LoadById("AV_Users", "UserId", "UserName", UserId);
			if (row == null) return;
			Name = row.Name;
			Email = row.GetString("UserEmail");
		}

		private User(int Id, string Name, string Email)
		{
			this.Id = Id;
			this.Name = Name;
			this.Email = Email;
		}

		/// <summary>The user of this id, null when there is none (or it is deleted).</summary>
		public static User GetUser(int UserId)
		{
			using (Query q = QueryFactory.GetQuery())
			{
				DataTable t = q.LastException == null ? q.GetSchemaTable("SELECT UserId, UserName, UserEmail FROM AV_Users WHERE UserId=? AND isDeleted=0", UserId) : null;
				if (t == null || t.Rows.Count == 0)
					return null;
				DataRow r = t.Rows[0];
				return new User(System.Convert.ToInt32(r["UserId"]), r["UserName"] as string ?? "", r["UserEmail"] as string ?? "");
			}
		}
	}
}
