/*
 * Records update settings as expression lists and applies them to a SqlSugar updateable only when
 * Execute runs, so builder calls chain in any order. Execute starts from the supplied entities, or
 * from a bare Updateable<T>() when none were given. It then applies ignore columns, update
 * columns, where columns, both SetColumns forms and Where filters in that fixed order, and returns
 * ExecuteCommand's affected-row count. The lists are never cleared, so a second Execute builds a
 * fresh command with everything recorded so far.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using SqlSugar;

namespace JalviTec.ORM.SqlSugarExs
{
    internal class SqlSugarUpdateable<T> : IUpdateable<T> where T : class, new()
    {
        private IEnumerable<T> entitys;
        private readonly IORMContext dbContext;
        private readonly ISqlSugarClient sqlSugarClient;
        protected readonly IList<Expression<Func<T, object>>> handleColumns = new List<Expression<Func<T, object>>>();
        protected readonly IList<Expression<Func<T, object>>> ignoreColumns = new List<Expression<Func<T, object>>>();
        protected readonly IList<Expression<Func<T, object>>> whereColumns = new List<Expression<Func<T, object>>>();
        /// <summary>
        /// setColumns holds bool-form assignments such as it =&gt; it.Age == 1, and setTColumns
        /// holds the it =&gt; new T { ... } form; both are applied after the column filters.
        /// </summary>
        protected readonly IList<Expression<Func<T, bool>>> setColumns = new List<Expression<Func<T, bool>>>();
        protected readonly IList<Expression<Func<T, T>>> setTColumns = new List<Expression<Func<T, T>>>();
        protected readonly IList<Expression<Func<T, bool>>> setWhereColumns = new List<Expression<Func<T, bool>>>();

        public SqlSugarUpdateable(IORMContext dbContext, IEnumerable<T> entitys)
        {
            this.entitys = entitys;
            this.dbContext = dbContext;
            this.sqlSugarClient = this.dbContext.Client();
        }

        /// <summary>
        /// With no entities, Execute uses the entity-less Updateable&lt;T&gt;() form, which the
        /// SetColumns and Where lists configure.
        /// </summary>
        public SqlSugarUpdateable(IORMContext dbContext)
        {
            this.dbContext = dbContext;
            this.sqlSugarClient = this.dbContext.Client();
        }

        #region 对外接口
        public int Execute()
        {
            SqlSugar.IUpdateable<T> ssUpdate;
            // A null collection passed to the first constructor also lands in the entity-less
            // branch.
            if (entitys != null)
            {
                ssUpdate = this.sqlSugarClient.Updateable<T>(entitys);
            }
            else
            {
                ssUpdate = this.sqlSugarClient.Updateable<T>();
            }

            // Each SqlSugar call returns the updateable to continue with, so ssUpdate is
            // reassigned every time.
            foreach (var item in this.ignoreColumns)
            {
                ssUpdate = ssUpdate.IgnoreColumns(item);
            }
            foreach (var item in this.handleColumns)
            {
                ssUpdate = ssUpdate.UpdateColumns(item);
            }
            foreach (var item in this.whereColumns)
            {
                ssUpdate = ssUpdate.WhereColumns(item);
            }
            foreach (var item in this.setColumns)
            {
                ssUpdate = ssUpdate.SetColumns(item);
            }
            foreach (var item in this.setTColumns)
            {
                ssUpdate = ssUpdate.SetColumns(item);
            }
            foreach (var item in this.setWhereColumns)
            {
                ssUpdate = ssUpdate.Where(item);
            }

            return ssUpdate.ExecuteCommand();
        }

        public IUpdateable<T> IgnoreColumns(Expression<Func<T, object>> columnsExpression)
        {
            this.ignoreColumns.Add(columnsExpression);
            return this;
        }

        public IUpdateable<T> UpdateColumns(Expression<Func<T, object>> columnsExpression)
        {
            this.handleColumns.Add(columnsExpression);
            return this;
        }

        public IUpdateable<T> WhereColumns(Expression<Func<T, object>> keysExpression)
        {
            this.whereColumns.Add(keysExpression);
            return this;
        }

        public IUpdateable<T> SetColumns(Expression<Func<T, bool>> keysExpression)
        {
            this.setColumns.Add(keysExpression);
            return this;
        }
        public IUpdateable<T> SetColumns(Expression<Func<T, T>> keysExpression)
        {
            this.setTColumns.Add(keysExpression);
            return this;
        }

        public IUpdateable<T> Where(Expression<Func<T, bool>> keysExpression)
        {
            this.setWhereColumns.Add(keysExpression);
            return this;
        }
        #endregion
    }
}
