/*
 * Turns an unset nullable command type into Text; a set value passes through unchanged.
 */
using System.Data;

namespace JalviTec.ORM
{
    public static class ORMExtensions
    {
        public static CommandType ToDefault(this CommandType? commandType)
        {
            return commandType ?? CommandType.Text;
        }
    }
}
