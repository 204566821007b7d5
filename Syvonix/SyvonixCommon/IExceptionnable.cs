using System;

namespace SyvonixCommon
{
	/// <summary>An object that keeps what failed last.</summary>
	public interface IExceptionnable
	{
		Exception LastException { get; }
	}
}
