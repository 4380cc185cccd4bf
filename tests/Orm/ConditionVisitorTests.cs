/*
 * Checks that GetWhereClause wraps each lambda in parentheses and joins them with AND into one SQL
 * Server WHERE clause.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using JalviTec.ORM.ContextExtensions.Common;
using Xunit;

namespace Orm.Tests
{
    public class ConditionVisitorTests
    {
        [Fact]
        public void WhereClauseWritesEachLambdaAsSqlServerCondition()
        {
            var no = "V'01";
            // The quote in no must be doubled inside an N literal, No must map to voucher_no, and
            // != null must be written as IS NOT NULL.
            var conditions = new List<Expression<Func<Voucher, bool>>> { v => v.No == no && v.Amount >= 10.5m, v => !(v.Sid == 3) || v.AuditDate != null };

            var sql = new ExtenseableCommon<Voucher>().GetWhereClause(conditions);

            Assert.Equal(" WHERE ((voucher_no = N'V''01') AND (Amount >= 10.5)) AND (Not (Sid = 3) OR (AuditDate IS NOT NULL))", sql);
        }
    }
}
