using System.Collections.Generic;
using SyvonixDAL;

namespace SyvonixUsers
{
	/// <summary>The members of a user that the embed handler (006) reads: account state, group, right, password date.</summary>
	public partial class User
	{
		private DbObjectComposite m_Row;

		/// <summary>The user of a row of AV_Users.</summary>
		public User(DbObjectComposite Row) : this(Row.Id, Row)
		{
		}

		private DbObjectComposite UserRow
		{
			get
			{
				if (m_Row == null) m_Row = DbObjectComposite.LoadById("AV_Users", "UserId", "UserName", Id);
				return m_Row;
			}
		}

		public bool IsDisabled { get { return UserRow == null || UserRow.GetBool("IsDisabled"); } }
		public bool IsDeleted { get { return UserRow == null || UserRow.GetBool("IsDeleted"); } }
		public int GroupId { get { return UserRow == null ? 0 : UserRow.GetInt("GroupId"); } }
		public int RightId { get { return UserRow == null ? 0 : UserRow.GetInt("RightId"); } }
		/// <summary>When the password was last changed (OLE automation date).</summary>
		public double DateOfPasswordChange { get { return UserRow == null ? 0 : UserRow.GetDouble("DateOfPasswordChange"); } }

		/// <summary>The user whose own authenticity token (AV_Users.AuthenticityToken) is this one, null when none is.</summary>
		public static User FindByAuthenticityToken(string AuthenticityToken)
		{
			if (string.IsNullOrEmpty(AuthenticityToken)) return null;
			List<DbObjectComposite> rows = DbObjectComposite.Load("AV_Users", "UserId", "UserName", "AuthenticityToken=?", AuthenticityToken);
			return rows.Count > 0 ? new User(rows[0]) : null;
		}
	}
}
