// Namespaces that these folders' files name only in using directives: nothing of theirs is used beyond the name.
namespace Galbenia.Web.Script.Services { }
namespace Galbenia.Web.Script.Serialization { }
namespace Galbenia.Web.Data { }
namespace Galbenia.Web.Input { }
namespace Galbenia.Web.ApplicationServices.Data { }
