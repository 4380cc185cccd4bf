/*
 * A plain List of IHashObject; List supplies IHashObjectList's AddRange.
 */
using System;
using System.Collections.Generic;

namespace Galbenia.Web.Script
{
	[Serializable]
	public class HashObjectList : List<IHashObject>, IHashObjectList
	{
	}
}
