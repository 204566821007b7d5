using SyvonixDAL;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace SyvonixSurvey
{
	/// <summary>
	/// The structure of a survey: its questions in tree order (each chapter followed by its questions), with their parent,
	/// position and depth, stored in AV_Survey_Structure. Generate builds it on a background thread.
	/// </summary>
	public partial class SurveyStructure
	{
		/// <summary>Raised, on the thread that called Generate, when the generation ends (well or not).</summary>
		public event Action OnDone;
		public event Action<int> OnPercentageChange;

		public int SurveyId { get; private set; }
		/// <summary>The part of the questions stored so far (0 to 100).</summary>
		public int PercentageDone { get; private set; }
		/// <summary>What made the generation fail, null when it did not.</summary>
		public Exception LastException { get; private set; }

		public SurveyStructure(int SurveyId)
		{
			this.SurveyId = SurveyId;
		}

		/// <summary>Starts the generation on a background thread.</summary>
		public void Generate()
		{
			PercentageDone = 0;
			LastException = null;
			BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true };
			worker.DoWork += (s, e) => GenerateStructure((BackgroundWorker)s);
			worker.ProgressChanged += (s, e) => OnPercentageChange?.Invoke(e.ProgressPercentage);
			worker.RunWorkerCompleted += (s, e) =>
			{
				LastException = e.Error;
				OnDone?.Invoke();
			};
			worker.RunWorkerAsync();
		}

		private void GenerateStructure(BackgroundWorker Worker)
		{
			using (Query q = QueryFactory.GetQuery())
			{
				if (q.LastException != null)
					throw q.LastException;
				DataTable questions = q.GetSchemaTable("SELECT QuestionId, ParentId FROM AV_Survey_Questions WHERE SurveyId=? AND isDeleted=0 ORDER BY Position, QuestionId", SurveyId);
				if (questions == null)
					throw q.LastException;

				// The children of each question (0: the root), in their order
				Dictionary<int, List<int>> children = new Dictionary<int, List<int>>();
				foreach (DataRow r in questions.Rows)
				{
					int parent = r["ParentId"] == DBNull.Value ? 0 : Convert.ToInt32(r["ParentId"]);
					if (!children.ContainsKey(parent))
						children[parent] = new List<int>();
					children[parent].Add(Convert.ToInt32(r["QuestionId"]));
				}
				List<int[]> nodes = new List<int[]>(); // QuestionId, ParentId, Depth
				AddBranch(children, 0, 0, nodes);

				Execute(q, "BEGIN");
				try
				{
					Execute(q, "DELETE FROM AV_Survey_Structure WHERE SurveyId=?", SurveyId);
					for (int i = 0; i < nodes.Count; i++)
					{
						Execute(q, "INSERT INTO AV_Survey_Structure (SurveyId, QuestionId, ParentId, Position, Depth) VALUES (?, ?, ?, ?, ?)", SurveyId, nodes[i][0], nodes[i][1], i + 1, nodes[i][2]);
						PercentageDone = (i + 1) * 100 / nodes.Count;
						Worker.ReportProgress(PercentageDone);
					}
					Execute(q, "COMMIT");
				}
				catch
				{
					q.Execute("ROLLBACK");
					PercentageDone = 0;
					throw;
				}
			}
		}

		private static void AddBranch(Dictionary<int, List<int>> Children, int ParentId, int Depth, List<int[]> Nodes)
		{
			if (!Children.ContainsKey(ParentId))
				return;
			foreach (int id in Children[ParentId])
			{
				Nodes.Add(new[] { id, ParentId, Depth });
				AddBranch(Children, id, Depth + 1, Nodes);
			}
		}

		private static void Execute(Query q, string Sql, params object[] Parameters)
		{
			if (q.Execute(Sql, Parameters) < 0)
				throw q.LastException;
		}
	}
}
