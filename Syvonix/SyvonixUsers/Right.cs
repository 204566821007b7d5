using System.Collections.Generic;
using SyvonixDAL;

namespace SyvonixUsers
{
	/// <summary>A right given to users (AV_Rights) with its authentication rules (AV_RightAuthentications).</summary>
	public class Right : DbObject
	{
		public Right(int RightId)
		{
			Id = RightId;
			DbObjectComposite row = DbObjectComposite.LoadById("AV_Rights", "RightId", "RightName", RightId);
			if (row != null) Name = row.Name;
			Authentication = new AuthenticationRules(RightId);
		}

		public AuthenticationRules Authentication { get; private set; }

		public class AuthenticationRule
		{
			public string Name { get; set; }
			/// <summary>The limit of the rule (e.g. the days a password is valid), 0 for none.</summary>
			public int MaxUnits { get; set; }
		}

		public class AuthenticationRules
		{
			private readonly Dictionary<string, AuthenticationRule> m_Rules = new Dictionary<string, AuthenticationRule>();

			public AuthenticationRules(int RightId)
			{
				foreach (DbObjectComposite row in DbObjectComposite.Load("AV_RightAuthentications", "RightId", "RuleName", "RightId=?", RightId))
					m_Rules[row.Name] = new AuthenticationRule { Name = row.Name, MaxUnits = row.GetInt("MaxUnits") };
			}

			/// <summary>The rule of this name; a rule that is not set has no limit.</summary>
			public AuthenticationRule this[string Name]
			{
				get
				{
					AuthenticationRule rule;
					return m_Rules.TryGetValue(Name, out rule) ? rule : new AuthenticationRule { Name = Name };
				}
			}
		}
	}
}
