using SyvonixDAL;

namespace SyvonixUsers
{
	/// <summary>A group of users (AV_Groups) and its licence.</summary>
	public class Group : DbObject
	{
		public Group(int GroupId)
		{
			Id = GroupId;
			DbObjectComposite row = DbObjectComposite.LoadById("AV_Groups", "GroupId", "GroupName", GroupId);
			if (row == null) return;
			Name = row.Name;
			LicenceExpiration = row.GetDouble("LicenceExpiration");
		}

		/// <summary>The day the group's licence ends (OLE automation date), 0 when it does not end.</summary>
		public double LicenceExpiration { get; private set; }
	}
}
