/*
 * Abstract two-way mapping between string type ids and CLR types, implemented by subclasses.
 */
namespace Galbenia.Web.Ajax.Serialization {
    using System;
    using System.Web.Script.Serialization;

    public abstract class JavaScriptTypeResolver {
        public abstract Type ResolveType(string id);
        public abstract string ResolveTypeId(Type type);
    }
}
