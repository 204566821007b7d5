using SyvonixDAL;

namespace SyvonixUsers
{
	/// <summary>A user of the product (AV_Users). The core members; the 006 members are in User.Embed.cs.</summary>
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
	}
}
