/*
 * Pairs SQL text with a SugarParameter list, both bound to one IAdo given at construction. The
 * constructor starts with empty SQL and an empty list. Each Interceptor call replaces both,
 * converting the parameter object through that IAdo, and returns the same instance so calls can
 * chain.
 */
using SqlSugar;
using System.Collections.Generic;
using System.Data;

namespace JalviTec.ORM
{
    /// <summary>
    /// 定义执行SQL的清晰的公共线路
    /// </summary>
    internal class CommandDefinition
    {
        /// <summary>
        /// SQL
        /// </summary>
        internal string Sql { get; private set; }

        /// <summary>
        /// 参数
        /// </summary>
        internal IList<SugarParameter> Parameters { get; }

        /// <summary>
        /// 拦截器
        /// </summary>
        internal IAdo Ado { get; }

        internal CommandDefinition(IAdo ado)
        {
            this.Sql = string.Empty;
            this.Ado = ado;
            this.Parameters = new List<SugarParameter>();
        }

        /// <summary>
        /// 拦截器
        /// </summary>
        internal CommandDefinition Interceptor(string sql, object parameters = null, CommandType? commandType = null)
        {
            // Clearing first keeps parameters from an earlier call out of this one, because the
            // list instance is reused rather than replaced.
            this.Parameters.Clear();
            foreach (var parameter in this.Ado.ToSugarParameters(parameters)) this.Parameters.Add(parameter);
            this.Sql = sql;
            return this;
        }
    }
}
