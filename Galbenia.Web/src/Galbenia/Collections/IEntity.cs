namespace Galbenia.Web.Script
{
	/// <summary>
	/// Marks an interface as a DbSession entity; HashEntity emits its proxy. It declares no
	/// property, because every property of the interfaces an entity extends becomes a column.
	/// </summary>
	public interface IEntity
	{
	}
}
