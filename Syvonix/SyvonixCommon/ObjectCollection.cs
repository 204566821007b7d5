using System.Collections.Generic;

namespace SyvonixCommon
{
	/// <summary>The members that the product's collections share.</summary>
	public interface IObjectCollection<T> : IEnumerable<T>
	{
		int Count { get; }
		T this[int Index] { get; }
		void Add(T Item);
		void Clear();
	}

	public class ObjectCollection<T> : List<T>, IObjectCollection<T>
	{
		public ObjectCollection() { }
		public ObjectCollection(IEnumerable<T> Items) : base(Items) { }
	}
}
