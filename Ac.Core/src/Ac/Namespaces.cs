// Namespaces that first-commit files import although nothing of them is used in this part (LoginUserInfo,
// DbManger, CustomTry, DbSqlFun, UserPermission): declared here so that those using directives resolve.
namespace Ac.Core.Cryptography { }
namespace Ac.Core.ExceptionEx { }
namespace Ac.Core.SqlToExcel { }
namespace Ac.Model.Config { }
namespace Ac.Model.VO.ACCOUNT { }
namespace Ac.Model.VO.CASHIER { }
namespace Ac.Model.VO.Voucher { }
