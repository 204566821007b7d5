/*
 * Stores and finds sub-populations, the subsets of a survey's interviews chosen by a condition
 * script. Save updates when the object has an id and inserts otherwise, and Delete removes the row
 * itself. The factory loads single rows or a survey's listed ones. It also turns a sub-population
 * into a URL key and back by running its id and survey id through FlyingCaptaINpaaaN, keyed by the
 * SyvonixSec128 setting.
 */
using System.Collections.Generic;
using System.Data;
using SyvonixCommon;
using SyvonixDAL;
using SyvonixUsers;

namespace SyvonixSurvey
{
	public enum eSubPopulationType
	{
		Simple = 0,
		/// <summary>Defined by a script.</summary>
		Advanced = 1
	}

	public enum eSubPopulationSaveMethod
	{
		Normal = 0,
		/// <summary>Kept for the current request only: Delete removes it.</summary>
		Temporary = 1
	}

	public interface ISubPopulation
	{
		int Id { get; }
		string Name { get; set; }
		string Description { get; set; }
		int SurveyId { get; set; }
		bool IsDeleted { get; }
		eSubPopulationType Type { get; set; }
		/// <summary>The condition that an interview meets to belong to the sub-population.</summary>
		string Script { get; set; }
		bool Save(eSubPopulationSaveMethod Method);
		bool Delete();
	}

	public interface ISubPopulationCollection : IObjectCollection<ISubPopulation> { }

	public class SubPopulationCollection : ObjectCollection<ISubPopulation>, ISubPopulationCollection { }

	/// <summary>A sub-population of a survey's interviews (AV_Survey_SubPopulations).</summary>
	public class SubPopulation : DbObject, ISubPopulation
	{
		/// <summary>
		/// Description and Script start empty, so an unsaved instance never writes null for them.
		/// </summary>
		public SubPopulation() { Description = string.Empty; Script = string.Empty; }

		public SubPopulation(DbObjectComposite Row) : base(Row)
		{
			Description = Row.GetString("Description");
			SurveyId = Row.GetInt("SurveyId");
			IsDeleted = Row.GetBool("isDeleted");
			Type = (eSubPopulationType)Row.GetInt("Type");
			Script = Row.GetString("Script");
		}

		public string Description { get; set; }
		public int SurveyId { get; set; }
		public eSubPopulationType Type { get; set; }
		public string Script { get; set; }

		public bool Save(eSubPopulationSaveMethod Method)
		{
			using (Query q = QueryFactory.GetQuery())
			{
				// An update writes only caption, description, type and script: SurveyId and Method
				// are ignored here, and success means some row changed.
				if (Id > 0)
					return q.Execute("UPDATE AV_Survey_SubPopulations SET Caption=?, Description=?, Type=?, Script=? WHERE SubPopulationId=?", Name, Description, (int)Type, Script, Id) > 0;
				// The new id is the table's largest SubPopulationId plus 1, or 1 when the table is
				// empty: ids 3 and 7 give 8. Temporary is stored as IsTemporary=1, and IsUniverse
				// is always 0.
				if (q.Execute("INSERT INTO AV_Survey_SubPopulations (SubPopulationId, SurveyId, Caption, Description, Type, Script, isDeleted, IsTemporary, IsUniverse) SELECT IFNULL(MAX(SubPopulationId), 0) + 1, ?, ?, ?, ?, ?, 0, ?, 0 FROM AV_Survey_SubPopulations",
					SurveyId, Name ?? string.Empty, Description, (int)Type, Script, Method == eSubPopulationSaveMethod.Temporary ? 1 : 0) <= 0) return false;
				// Sets Id to the table's largest SubPopulationId, so a later Save on this object
				// updates instead of inserting again.
				Id = Converter.ToInt(q.GetSchemaTable("SELECT MAX(SubPopulationId) FROM AV_Survey_SubPopulations").Rows[0][0]);
				return true;
			}
		}

		public bool Delete()
		{
			// Deletes the row rather than setting isDeleted; false when no row has this id.
			using (Query q = QueryFactory.GetQuery())
				return q.Execute("DELETE FROM AV_Survey_SubPopulations WHERE SubPopulationId=?", Id) > 0;
		}
	}

	public static class SubPopulationFactory
	{
		/// <summary>A new collection.</summary>
		public static ISubPopulationCollection GetCollection()
		{
			return new SubPopulationCollection();
		}

		/// <summary>The sub-populations of the survey, not deleted nor temporary.</summary>
		public static ISubPopulationCollection GetCollection(int SurveyId, User MyUser)
		{
			SubPopulationCollection c = new SubPopulationCollection();
			// Temporary and deleted sub-populations are left out of the list.
			foreach (DbObjectComposite row in DbObjectComposite.Load("AV_Survey_SubPopulations", "SubPopulationId", "Caption", "SurveyId=? AND isDeleted=0 AND IsTemporary=0", SurveyId))
				c.Add(new SubPopulation(row));
			return c;
		}

		public static ISubPopulation GetSubPopulation(int SubPopulationId)
		{
			// No isDeleted filter here: a deleted one is returned with IsDeleted set, and null
			// comes only when no row matches.
			DbObjectComposite row = DbObjectComposite.LoadById("AV_Survey_SubPopulations", "SubPopulationId", "Caption", SubPopulationId);
			return row == null ? null : new SubPopulation(row);
		}

		/// <summary>A new sub-population, not stored.</summary>
		public static ISubPopulation GetSubPopulation()
		{
			return new SubPopulation();
		}

		/// <summary>The key that gives the sub-population in a URL: its id and survey ciphered with the SyvonixSec128 setting.</summary>
		public static string GetEncryptedKey(ISubPopulation SubPopulation)
		{
			// Id 12 in survey 4 ciphers the text "12|4", four hexadecimal digits per character, so
			// 16 digits.
			return SyvonixSecurity.Cryptography.FlyingCaptaINpaaaN.Encrypt(SubPopulation.Id + "|" + SubPopulation.SurveyId, AppSettings.GetInstance()[AppSettings.eKey.SyvonixSec128]);
		}

		/// <summary>The sub-population of a key from GetEncryptedKey, null when the key gives none.</summary>
		public static ISubPopulation GetFromEncryptedKey(string Key)
		{
			// A cipher that Decrypt rejects gives text with no '|', which then fails the two-value
			// check.
			string[] values = SyvonixSecurity.Cryptography.FlyingCaptaINpaaaN.Decrypt(Key ?? string.Empty, AppSettings.GetInstance()[AppSettings.eKey.SyvonixSec128]).Split('|');
			// The first value must pass MathUsefull.IsNumber before it is used as an id.
			if (values.Length != 2 || !MathUsefull.IsNumber(values[0])) return null;
			ISubPopulation sub = GetSubPopulation(Converter.ToInt(values[0]));
			// Text comparison of the survey id: "4" matches survey 4 but "04" does not, and a
			// deleted one also gives null.
			return sub == null || sub.IsDeleted || sub.SurveyId.ToString() != values[1] ? null : sub;
		}
	}
}
