using System;
using System.Collections;

namespace Galbenia.Collections
{
	/// <summary>
	/// An enumerator over no items: MoveNext is always false.
	/// </summary>
	public sealed class EmptyEnumerator : IEnumerator
	{
		public object Current
		{
			get { throw new InvalidOperationException("枚举器中没有元素"); }
		}

		public bool MoveNext()
		{
			return false;
		}

		public void Reset()
		{
		}
	}
}
