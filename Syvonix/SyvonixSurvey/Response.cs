/*
 * Models a question's responses. A Response comes from a row of AV_Survey_Responses (id, caption
 * from the row's name, entry code) or from the empty constructor, and a group keeps its members in
 * Responses. Clone copies a response deeply, so the copy's members, properties, formatting and
 * settings can change without touching the source. ResponseCollection.Clone clones each member in
 * turn.
 */
using SyvonixCommon;
using SyvonixDAL;

namespace SyvonixSurvey
{
	public enum eResponseType
	{
		Normal = 0,
		/// <summary>A group of responses.</summary>
		SubGroup = 1
	}

	public interface IResponseSettings
	{
		bool AllowSort { get; set; }
	}

	public class ResponseSettings : IResponseSettings
	{
		public bool AllowSort { get; set; } = true;
	}

	public interface IResponse
	{
		int Id { get; }
		string Caption { get; set; }
		eResponseType Type { get; set; }
		string EntryCode { get; set; }
		bool IsSelected { get; set; }
		/// <summary>The interviews that give the response (see IQuestion.InitResponsesDistribution).</summary>
		double Count { get; }
		/// <summary>The responses of a group.</summary>
		IResponseCollection Responses { get; }
		IItemProperties Properties { get; }
		IItemFormatting Formatting { get; }
		IResponseSettings Settings { get; }
		IResponse Clone();
	}

	public interface IResponseCollection : IObjectCollection<IResponse>
	{
		IResponseCollection Clone();
		/// <summary>The response of this entry code, null when none is.</summary>
		IResponse GetFromUniqueIdentifier(string EntryCode);
	}

	public class ResponseCollection : ObjectCollection<IResponse>, IResponseCollection
	{
		public IResponseCollection Clone()
		{
			ResponseCollection c = new ResponseCollection();
			foreach (IResponse r in this) c.Add(r.Clone());
			return c;
		}

		public IResponse GetFromUniqueIdentifier(string EntryCode)
		{
			// Linear scan with ordinal string equality; when entry codes repeat, the first one
			// wins.
			foreach (IResponse r in this)
				if (r.EntryCode == EntryCode) return r;
			return null;
		}
	}

	public class Response : IResponse
	{
		public Response() { }

		public Response(DbObjectComposite Row)
		{
			Id = Row.Id;
			Caption = Row.Name;
			EntryCode = Row.GetString("EntryCode");
		}

		public int Id { get; set; }
		public string Caption { get; set; } = string.Empty;
		public eResponseType Type { get; set; }
		public string EntryCode { get; set; } = string.Empty;
		/// <summary>
		/// New responses start selected.
		/// </summary>
		public bool IsSelected { get; set; } = true;
		public double Count { get; set; }
		public IResponseCollection Responses { get; private set; } = new ResponseCollection();
		public IItemProperties Properties { get; private set; } = new ItemProperties();
		public IItemFormatting Formatting { get; private set; } = new ItemFormatting();
		public IResponseSettings Settings { get; private set; } = new ResponseSettings();

		public IResponse Clone()
		{
			// MemberwiseClone copies Id, Caption, Type, EntryCode, IsSelected and Count. The four
			// object properties are then replaced, so the copy shares none of them with the
			// source, and ResponseSettings is rebuilt from AllowSort, its only member.
			Response r = (Response)MemberwiseClone();
			r.Responses = Responses.Clone();
			r.Properties = ((ItemProperties)Properties).Clone();
			r.Formatting = ((ItemFormatting)Formatting).Clone();
			r.Settings = new ResponseSettings { AllowSort = Settings.AllowSort };
			return r;
		}
	}
}
