/*
 * Wraps a single mutable string value, stored as given, null included.
 */
namespace Galbenia.Web.Ajax {
    class RawText {
        private string _value;

        public RawText(string value) {
            _value = value;
        }

        public string Value {
            get { return _value; }
            set { _value = value; }
        }
    }
}
