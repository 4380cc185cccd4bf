using System;
using System.Linq.Expressions;
namespace JalviTec.ORM
{
    /// <summary>
    /// 更新
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IUpdateable<T> where T : class
    {
        /// <summary>
        /// Leaves the selected columns out of the update. Returns the builder so calls can be
        /// chained before Execute.
        /// </summary>
        IUpdateable<T> IgnoreColumns(Expression<Func<T, object>> columnsExpression);

        /// <summary>
        /// Limits the update to the selected columns.
        /// </summary>
        IUpdateable<T> UpdateColumns(Expression<Func<T, object>> columnsExpression);

        /// <summary>
        /// Finds the rows by the selected columns instead of the primary key.
        /// </summary>
        IUpdateable<T> WhereColumns(Expression<Func<T, object>> keysExpression);

        /// <summary>
        /// Sets a column from a comparison such as it =&gt; it.Status == 1.
        /// </summary>
        IUpdateable<T> SetColumns(Expression<Func<T, bool>> keysExpression);

        /// <summary>
        /// Sets the columns of an initializer such as it =&gt; new T { Status = 1 }.
        /// </summary>
        IUpdateable<T> SetColumns(Expression<Func<T, T>> keysExpression);

        /// <summary>
        /// 更新条件
        /// </summary>
        IUpdateable<T> Where(Expression<Func<T, bool>> keysExpression);

        /// <summary>
        /// 执行更新,返回受影响的行数
        /// </summary>
        /// <returns></returns>
        int Execute();
    }
}
