/*
 * Lists the waves of a survey from AV_Survey_Waves and marks each one selected when its id appears
 * in the settings' wave ids.
 */
using System.Collections.Generic;
using SyvonixCommon;
using SyvonixDAL;

namespace SyvonixSurvey
{
	/// <summary>A wave of interviews of a survey (AV_Survey_Waves).</summary>
	public interface IWave
	{
		int Id { get; }
		string Name { get; }
		bool IsSelected { get; set; }
	}

	public interface IWaveCollection : IObjectCollection<IWave> { }

	public class WaveCollection : ObjectCollection<IWave>, IWaveCollection { }

	public class Wave : DbObject, IWave
	{
		public Wave(DbObjectComposite Row) : base(Row) { }
		public bool IsSelected { get; set; }
	}

	public static class WaveFactory
	{
		/// <summary>The waves of the settings' survey, selected as the settings say.</summary>
		public static IWaveCollection GetCollection(ISurveySettings SurveySettings)
		{
			WaveCollection c = new WaveCollection();
			// Splits on both '|' and ';', so "3|5" and "3;5" select the same waves; null selects
			// none.
			List<string> selected = new List<string>((SurveySettings.WaveIds ?? string.Empty).Split('|', ';'));
			foreach (DbObjectComposite row in DbObjectComposite.Load("AV_Survey_Waves", "WaveId", "WaveName", "SurveyId=?", SurveySettings.SurveyId))
				c.Add(new Wave(row) { IsSelected = selected.Contains(row.Id.ToString()) });
			return c;
		}
	}
}
