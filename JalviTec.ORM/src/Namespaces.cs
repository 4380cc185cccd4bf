// Namespaces that first-commit files import (using) without using any type from them.
namespace JalviTec.ORM.ContextExtensions.Queryable { }
