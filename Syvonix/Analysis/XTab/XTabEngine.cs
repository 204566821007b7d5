using System;

namespace Analysis.XTab
{
	/// <summary>The cross-tab engine.</summary>
	public class XTab : IXTab
	{
		private readonly IXTabDefinition m_Definition;

		public XTab(IXTabDefinition Definition)
		{
			m_Definition = Definition;
			Results = new XTabResults();
		}

		public Exception LastException { get; private set; }
		public IXTabResults Results { get; private set; }

		public bool Execute()
		{
			LastException = new NotImplementedException("error.cannotExecuteCrossTab");
			return false;
		}
	}
}
