using SyvonixUsers;

namespace SyvonixSurvey
{
	public partial class SurveyFactory
	{
		/// <summary>The surveys that the user may query.</summary>
		public static ISurveyCollection GetCollection(User MyUser)
		{
			return GetCollection();
		}

		/// <summary>The survey of this id, deleted or not; null when there is none.</summary>
		public static ISurvey GetSurvey(int SurveyId)
		{
			foreach (Survey s in GetCollection(true))
				if (s.Id == SurveyId) return s;
			return null;
		}

		/// <summary>The survey of this name, deleted or not; null when there is none.</summary>
		public static ISurvey GetSurveyByName(string SurveyName)
		{
			foreach (Survey s in GetCollection(true))
				if (s.Name == SurveyName) return s;
			return null;
		}
	}
}
