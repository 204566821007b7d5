using System.Collections.Generic;
using SyvonixDAL;

namespace SyvonixUsers
{
	/// <summary>A user of the product (table AV_Users).</summary>
	public partial class User
	{
		public int Id { get; private set; }
		public string Name { get; private set; }
		public string Email { get; private set; }

		/// <summary>Loads the user of this id from AV_Users.</summary>
		public User(int UserId) : this(UserId, DbObjectComposite.LoadById("AV_Users", "UserId", "UserName", UserId))
		{
		}

		private User(int UserId, DbObjectComposite Row)
		{
			Id = UserId;
			m_Row = Row;
			if (Row == null) return;
			Name = Row.Name;
			Email = Row.GetString("UserEmail");
		}

		/// <summary>The user of this id, null when there is none (or it is deleted).</summary>
		public static User GetUser(int UserId)
		{
			List<DbObjectComposite> rows = DbObjectComposite.Load("AV_Users", "UserId", "UserName", "UserId=? AND isDeleted=0", UserId);
			return rows.Count > 0 ? new User(rows[0]) : null;
		}
	}
}
