using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using SyvonixCommon;
using SyvonixDAL;
using SyvonixSurvey;

namespace Analysis.XTab
{
	/// <summary>One interview: its wave and its answers (question id → values; a closed question's values are entry codes).</summary>
	public class Interview
	{
		public int Id;
		public int WaveId;
		public Dictionary<int, HashSet<string>> Answers = new Dictionary<int, HashSet<string>>();

		public bool Has(int QuestionId, string Value)
		{
			HashSet<string> values;
			return Answers.TryGetValue(QuestionId, out values) && values.Contains(Value);
		}

		public bool Answered(int QuestionId)
		{
			return Answers.ContainsKey(QuestionId);
		}

		public string Answer(int QuestionId)
		{
			HashSet<string> values;
			if (!Answers.TryGetValue(QuestionId, out values)) return string.Empty;
			List<string> list = new List<string>(values);
			list.Sort(StringComparer.Ordinal);
			return string.Join(";", list);
		}
	}

	/// <summary>
	/// The interviews of a survey (AV_Survey_Interviews, AV_Survey_Answers), and the filters the analyses apply to them:
	/// sub-populations (scripts), waves, levels and weightings.
	/// A script is conditions "??shortcut?? has {codes}" or "??shortcut?? hasnone {codes}" (codes separated by ';'; the shortcut
	/// may carry its key: ??shortcut(key)??), each maybe preceded by "not", joined by "and" (first) and "or".
	/// </summary>
	public class InterviewSet
	{
		private static readonly Regex m_Condition = new Regex(@"^\s*(not\s+)?\?\?([^?(]+)(\(([^)]*)\))?\?\?\s*(has|hasnone)\s*\{([^}]*)\}\s*$", RegexOptions.IgnoreCase);

		public int SurveyId { get; private set; }
		public List<Interview> Interviews { get; private set; }

		public InterviewSet(int SurveyId)
		{
			this.SurveyId = SurveyId;
			Interviews = new List<Interview>();
			Dictionary<int, Interview> byId = new Dictionary<int, Interview>();
			using (Query q = QueryFactory.GetQuery())
			{
				if (q.LastException != null) throw q.LastException;
				using (IDataReader dr = q.GetReader("SELECT InterviewId, WaveId FROM AV_Survey_Interviews WHERE SurveyId=? ORDER BY InterviewId", SurveyId))
					while (dr != null && dr.Read())
					{
						Interview i = new Interview { Id = Converter.ToInt(dr.GetValue(0)), WaveId = Converter.ToInt(dr.GetValue(1)) };
						byId[i.Id] = i;
						Interviews.Add(i);
					}
				using (IDataReader dr = q.GetReader("SELECT a.InterviewId, a.QuestionId, a.Value FROM AV_Survey_Answers a INNER JOIN AV_Survey_Interviews i ON i.InterviewId = a.InterviewId WHERE i.SurveyId=?", SurveyId))
					while (dr != null && dr.Read())
					{
						Interview i;
						if (!byId.TryGetValue(Converter.ToInt(dr.GetValue(0)), out i)) continue;
						int question = Converter.ToInt(dr.GetValue(1));
						if (!i.Answers.ContainsKey(question)) i.Answers[question] = new HashSet<string>();
						i.Answers[question].Add(Convert.ToString(dr.GetValue(2), CultureInfo.InvariantCulture));
					}
			}
		}

		/// <summary>The test of a sub-population's script; null (everyone) when the id is 0 or less.</summary>
		public Func<Interview, bool> SubPopulationFilter(int SubPopulationId)
		{
			if (SubPopulationId <= 0) return null;
			ISubPopulation sub = SubPopulationFactory.GetSubPopulation(SubPopulationId);
			if (sub == null) throw new Exception("error.cannotFoundSubPopulation");
			return ScriptFilter(sub.Script);
		}

		/// <summary>The test of a script.</summary>
		public Func<Interview, bool> ScriptFilter(string Script)
		{
			List<List<Func<Interview, bool>>> alternatives = new List<List<Func<Interview, bool>>>();
			foreach (string alternative in Regex.Split(Script ?? string.Empty, @"\s+or\s+", RegexOptions.IgnoreCase))
			{
				List<Func<Interview, bool>> conditions = new List<Func<Interview, bool>>();
				foreach (string condition in Regex.Split(alternative, @"\s+and\s+", RegexOptions.IgnoreCase))
				{
					if (condition.Trim() == string.Empty) continue;
					Match m = m_Condition.Match(condition);
					if (!m.Success) throw new Exception("error.invalidScript");
					IQuestionCollection found = QuestionFactory.Load("SurveyId=? AND Shortcut=?", SurveyId, m.Groups[2].Value.Trim());
					if (found.Count == 0) throw new Exception("error.cannotFoundQuestion");
					int question = found[0].Id;
					bool not = m.Groups[1].Success ^ m.Groups[5].Value.ToLower() == "hasnone";
					List<string> codes = new List<string>();
					foreach (string code in m.Groups[6].Value.Split(';', ',')) if (code.Trim() != string.Empty) codes.Add(code.Trim());
					conditions.Add(i => codes.Exists(c => i.Has(question, c)) != not);
				}
				if (conditions.Count > 0) alternatives.Add(conditions);
			}
			return i => alternatives.Count == 0 || alternatives.Exists(a => a.TrueForAll(c => c(i)));
		}

		/// <summary>The test of a loop level: the interviews that answered one of its questions.</summary>
		public Func<Interview, bool> LevelFilter(int LevelId)
		{
			if (LevelId <= 0) return null;
			List<int> questions = new List<int>();
			foreach (IQuestion q in QuestionFactory.Load("SurveyId=? AND LevelId=?", SurveyId, LevelId)) questions.Add(q.Id);
			return i => questions.Exists(i.Answered);
		}

		/// <summary>The weight of each interview for a weighting: the factor of its response to the weighting's question (1 when none).</summary>
		public Func<Interview, double> Weights(int WeightingId)
		{
			if (WeightingId <= 0) return i => 1;
			IWeighting weighting = WeightingFactory.GetWeighting(WeightingId);
			if (weighting == null) throw new Exception("error.cannotFoundWeighting");
			Dictionary<string, double> factors = new Dictionary<string, double>();
			foreach (DbObjectComposite row in DbObjectComposite.Load("AV_Survey_WeightingFactors", "WeightingId", "EntryCode", "WeightingId=?", WeightingId))
				factors[row.Name] = row.GetDouble("Factor");
			return i =>
			{
				foreach (KeyValuePair<string, double> f in factors)
					if (i.Has(weighting.QuestionId, f.Key)) return f.Value;
				return 1;
			};
		}
	}
}
