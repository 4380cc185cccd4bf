using System;

namespace Galbenia.Web.Script
{
	/// <summary>
	/// Tree grids are described by an id field, a parent-id field and the parent value that marks
	/// root nodes.
	/// </summary>
	public interface ITreeGridPagerDataSource
	{
		/// <summary>
		/// Expand ID Field
		/// </summary>
		String ExpandIDField { get; set; }

		/// <summary>
		/// Expand Parent ID Field
		/// </summary>
		String ExpandParentIDField { get; set; }

		/// <summary>
		/// Root Node Value
		/// </summary>
		Object ExpandRootValue { get; set; }
	}
}
