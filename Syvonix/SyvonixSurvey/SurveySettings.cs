using System.Collections.Generic;
using SyvonixDAL;
using SyvonixUsers;

namespace SyvonixSurvey
{
	/// <summary>How a user works on a survey: language, package of questions, waves.</summary>
	public interface ISurveySettings
	{
		int SurveyId { get; }
		int LanguageId { get; }
		int PackageId { get; }
		/// <summary>The ids of the waves selected, separated by ';'.</summary>
		string WaveIds { get; }
	}

	public class SurveySettings : ISurveySettings
	{
		public int SurveyId { get; set; }
		public int LanguageId { get; set; }
		public int PackageId { get; set; }
		public string WaveIds { get; set; }
	}

	public static class SurveySettingsFactory
	{
		/// <summary>The user's settings for the survey (AV_SurveyUserSettings); the survey's defaults (every wave) when the user has none.</summary>
		public static ISurveySettings GetByUser(int SurveyId, User MyUser)
		{
			ISurvey survey = SurveyFactory.GetSurvey(SurveyId);
			if (survey == null) return null;
			List<string> waves = new List<string>();
			foreach (DbObjectComposite wave in DbObjectComposite.Load("AV_Survey_Waves", "WaveId", "WaveName", "SurveyId=?", SurveyId)) waves.Add(wave.Id.ToString());
			SurveySettings settings = new SurveySettings { SurveyId = SurveyId, LanguageId = survey.DefaultLanguageId, WaveIds = string.Join(";", waves) };
			List<DbObjectComposite> rows = DbObjectComposite.Load("AV_SurveyUserSettings", "SurveyId", "SurveyId", "SurveyId=? AND UserId=?", SurveyId, MyUser == null ? 0 : MyUser.Id);
			if (rows.Count > 0)
			{
				settings.LanguageId = rows[0].GetInt("LanguageId");
				settings.PackageId = rows[0].GetInt("PackageId");
				settings.WaveIds = rows[0].GetString("WaveIds");
			}
			return settings;
		}
	}

	/// <summary>A package of a survey: a view of its questions that hides some (AV_Survey_Packages).</summary>
	public interface ISurveyPackage
	{
		bool IsQuestionHidden(string QuestionKey);
	}

	public class SurveyPackage : DbObject, ISurveyPackage
	{
		public SurveyPackage(DbObjectComposite Row) : base(Row) { }

		public bool IsQuestionHidden(string QuestionKey)
		{
			return new List<string>(Row.GetString("HiddenQuestions").Split(';')).Contains(QuestionKey);
		}
	}

	public static class SurveyPackageFactory
	{
		public static ISurveyPackage GetPackage(int PackageId)
		{
			DbObjectComposite row = DbObjectComposite.LoadById("AV_Survey_Packages", "PackageId", "PackageName", PackageId);
			return row == null ? null : new SurveyPackage(row);
		}
	}
}
