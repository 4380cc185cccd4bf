using System;
using System.Linq.Expressions;
namespace JalviTec.ORM
{
    /// <summary>
    /// 删除接口
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IDeleteable<T> where T: class
    {
        /// <summary>
        /// 根据主键进行删除
        /// </summary>
        /// <param name="keysExpression">主键</param>
        /// <returns></returns>
        IDeleteable<T> Where(Expression<Func<T, bool>> keysExpression);
        /// <summary>
        /// 执行删除
        /// </summary>
        /// <returns></returns>
        long Execute();
    }
}
