using System;
using System.Collections;

namespace Galbenia.Collections
{
	/// <summary>
	/// An enumerator over exactly one item, which may be null.
	/// </summary>
	public sealed class SingletonEnumerator : IEnumerator
	{
		private object item;
		// -1 before the item, 0 on it, 1 past it.
		private int position = -1;

		public SingletonEnumerator(object item)
		{
			this.item = item;
		}

		public object Current
		{
			get
			{
				if (position != 0)
					throw new InvalidOperationException("枚举器没有位于元素上");
				return item;
			}
		}

		public bool MoveNext()
		{
			if (position < 1)
				position++;
			return position == 0;
		}

		public void Reset()
		{
			position = -1;
		}
	}
}
