using System;
using System.Linq.Expressions;
namespace JalviTec.ORM
{
    /// <summary>
    /// 插入
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IInsertable<T> where T:class
    {
        /// <summary>
        /// Limits the insert to the columns selected by the expression. Returns the builder so
        /// calls can be chained before an Execute method.
        /// </summary>
        IInsertable<T> InsertColumns(Expression<Func<T, object>> columnsExpression);

        /// <summary>
        /// Leaves the selected columns out of the insert. Also returns the builder for chaining.
        /// </summary>
        IInsertable<T> IgnoreColumns(Expression<Func<T, object>> columnsExpression);
        /// <summary>
        /// 执行WITHOUT IDENTITY_VALUE插入操作
        /// </summary>
        /// <returns></returns>
        long Execute();

        /// <summary>
        /// 执行 IDENTITY_VALUE插入操作 转换为int
        /// </summary>
        /// <returns></returns>
        int ExecuteReturnIdentity();
        /// <summary>
        /// 执行WITHOUT IDENTITY_VALUE插入操作并返回受影响的行数
        /// </summary>
        /// <returns></returns>
        int ExecuteCommand();

        /// <summary>
        /// 插入操作并设置自动增长的主键的值
        /// </summary>
        /// <returns></returns>
        bool ExecuteCommandIdentityIntoEntity();
    }
}
