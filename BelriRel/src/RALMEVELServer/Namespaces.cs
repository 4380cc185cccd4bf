// Namespaces that the views and view models import and take nothing from; declaring them lets those
// imports resolve.
namespace RALMEVELServer.Core.Model { }
namespace RALMEVELServer.Core.TableModel { }
namespace RALMEVELServer.Core.View { }
namespace RALMEVELServer.Helper { }
namespace WELRENIX.SystemManager { }
namespace WebHelper { }
namespace BelriRel.Service { }
