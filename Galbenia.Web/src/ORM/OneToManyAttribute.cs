/*
 * Marks a detail list property; its column name is left unset. DetailKey is required and names the
 * detail property linking to the master.
 */
using System;

namespace Galbenia.Web.ORM
{
	public sealed class OneToManyAttribute : FieldAttribute
	{
		private string detailKey;

		public OneToManyAttribute(string detailKey) : base(null) {
			if (string.IsNullOrEmpty(detailKey)) {
				throw new ArgumentNullException("detailKey");
			}

			this.detailKey = detailKey;
		}

		public string DetailKey {
			get { return detailKey; }
		}
	}
}
