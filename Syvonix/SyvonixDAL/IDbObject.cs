namespace SyvonixDAL
{
	/// <summary>An object stored in a table of the product's database, known by its id and its name.</summary>
	public interface IDbObject
	{
		int Id { get; }
		string Name { get; }
	}
}
