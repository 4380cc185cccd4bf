namespace Galbenia.Collections.Generic
{
	/// <summary>
	/// Grid settings service that Grid resolves from the container when one is registered; no
	/// member of it is read yet.
	/// </summary>
	public interface IGridConfiguration
	{
	}
}
