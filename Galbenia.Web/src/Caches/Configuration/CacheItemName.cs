/*
 * Value type naming a cache by prefix and name, whose string form, equality and hash all ignore
 * surrounding whitespace and treat null as empty.
 */
using System;

   namespace Galbenia.Web.Caches.Configuration
    {
	/// <summary>
	///  缓存的名称的设置
	/// </summary>
	[Serializable]
	public struct CacheItemName
	{

		/// <summary>
		/// 构造函数
		/// </summary>
		public CacheItemName(string prefix, string name) : this()
        {
            Name = name;
            Prefix = prefix;
        }

		public string Name { get; set; }

		/// <summary>
		/// 前缀
		/// </summary>
		public string Prefix { get; set; }

		/// <summary>
		/// Equal names have equal trimmed parts, so their concatenations, and therefore their hash
		/// codes, also match.
		/// </summary>
		public override bool Equals(object obj)
        {
            if (!(obj is CacheItemName))
            {
                return false;
            }

            CacheItemName name = (CacheItemName)obj;
            return eq(name.Name, this.Name) && eq(name.Prefix, this.Prefix);
        }

		private bool eq(string v1, string v2)
        {
            v1 = v1 == null ? "" : v1;
            v2 = v2 == null ? "" : v2;
            return v1.Trim() == v2.Trim();
        }

        /// <summary>
        /// Produces the prefix then the name, both trimmed, e.g. (" x ", "y") gives "xy"; a default
        /// value gives an empty string.
        /// </summary>
        private string toString()
        {
            var val1 = this.Prefix == null ? "" : this.Prefix.ToString().Trim();
            var val2 = this.Name == null ? "" : this.Name.ToString().Trim();
            return string.Format("{0}{1}", val1, val2);
        }

		public override string ToString()
        {
            return toString();
        }

		public override int GetHashCode()
        {
            return toString().GetHashCode();
        }
    }
}
