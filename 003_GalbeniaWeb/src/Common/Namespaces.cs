// Namespaces that the files name only in using directives: nothing of theirs is used beyond the name.
namespace Galbenia.Web.Script.Services { }
namespace Galbenia.Web.Script.Serialization { }
namespace Galbenia.Web.Data { }
namespace Galbenia.Web.Input { }
namespace Galbenia.Web.ApplicationServices.Data { }
namespace Galbenia.Web.Security { }
namespace Galbenia.Web.Session { }
namespace Galbenia.Web.State { }
namespace Galbenia.Web.MVC { }
