/*
 * Converts caller-supplied parameter objects into the forms Dapper and SqlSugar accept. After
 * execution it copies values back from the executed parameters into the caller's SqlParameters.
 * Only SqlParameters instances are translated; other objects pass through unchanged, and null or
 * blank strings become null. The copy-back helpers match entries by parameter name and leave names
 * that don't match untouched.
 */
using JalviTec.ORM.Common;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace JalviTec.ORM
{
    internal static class SqlParametersExtensions
    {
        internal static object ToDapperParameters(this object param)
        {
            // Null and whitespace-only strings both mean no parameters, so a blank string is never
            // handed to Dapper as a parameter object.
            if (param == null) return null;
            if (param.GetType() == typeof(string))
            {
                if (string.IsNullOrWhiteSpace((param ?? "").ToString()))
                {
                    return null;
                }
            }
            object result = null;
            if (param != null)
            {
                // A SqlParameters yields its internal DynamicParameters, the same object that
                // Get<T> later reads from.
                if (param is SqlParameters)
                {
                    result = (param as SqlParameters).GetDapperParameters();
                }
                else
                {
                    result = param;
                }
            }
            return result;
        }

        internal static object ToSugarParameters(this object param)
        {
            if (param == null) return null;
            if (param.GetType() == typeof(string))
            {
                if (string.IsNullOrWhiteSpace((param ?? "").ToString()))
                {
                    return null;
                }
            }
            object result = null;
            if (param != null)
            {
                if (param is SqlParameters)
                {
                    result = (param as SqlParameters).GetSugarParameters();
                }
                else
                {
                    result = param;
                }
            }
            return result;
        }

        /// <summary>
        /// Null becomes an empty array instead of going to GetParameters. Otherwise a SqlParameters
        /// is first turned into a SugarParameter array, and SqlSugar's GetParameters converts the
        /// result.
        /// </summary>
        internal static SqlSugar.SugarParameter[] ToSugarParameters(this SqlSugar.IAdo ado, object param)
        {
            if (param == null)
            {
                return new List<SqlSugar.SugarParameter>().ToArray();
            }
            object newParam = ToSugarParameters(param);
            var result = ado.GetParameters(newParam);
            return result;
        }
        /// <summary>
        /// Copies values from the Ado's DataReaderParameters into the caller's SqlParameters, then
        /// sets that property to null, so a second call without a new reader copies nothing.
        /// </summary>
        internal static void SetDataReaderParameters(this SqlSugar.IAdo ado, object param = null)
        {
            if (param == null) return;
            if (!(param is SqlParameters)) return;
            SetDataReaderParameters(ado.DataReaderParameters, param);
            ado.DataReaderParameters = null;
        }


        static void SetDataReaderParameters(this IDataParameterCollection dataParameters, object param = null)
        {
            if (param == null) return;
            if (!(param is SqlParameters)) return;
            if (dataParameters == null) return;
            var sqlPars = param as SqlParameters;
            if (sqlPars == null) return;
            // Each reader parameter resets the SqlParameters entry with the same cleaned name;
            // ReSetValue ignores names the collection doesn't hold.
            foreach (IDataParameter p in dataParameters)
            {
                sqlPars.ReSetValue(p.ParameterName, p.Value);
            }
        }

        /// <summary>
        /// Copies each SugarParameter's value into the matching ParamInfo, then copies the reader's
        /// parameter values when that collection is given, so the reader's values win for names
        /// found in both.
        /// </summary>
        internal static void ExecuteAfter_SetSqlParameters(this SqlSugar.SugarParameter[] sugarParameters, object sqlParameters = null, IDataParameterCollection dataParameters = null)
        {
            if (!(sqlParameters is SqlParameters)) return;
            var sqlParams = sqlParameters as SqlParameters;
            foreach (var p in sugarParameters)
            {
                var par = sqlParams.Get(p.ParameterName);
                if (par != null)
                {
                    par.Value = p.Value;
                }
            }
            if (dataParameters == null) return;
            dataParameters.SetDataReaderParameters(sqlParameters);
        }
        internal static void ExecuteAfter_SetSqlParameters(this Dapper.DynamicParameters dynamicParameters, object sqlParameters = null)
        {
            if (!(sqlParameters is SqlParameters)) return;
            var sqlParams = sqlParameters as SqlParameters;
            // Keeps only Dapper names that equal a stored cleaned key exactly.
            var needBackNames = dynamicParameters.ParameterNames.Where(pre => sqlParams.ParameterNames.Any(key => key == pre));
            foreach (var name in needBackNames)
            {
                var value = dynamicParameters.Get<object>(name);
                // Null results are skipped, so the entry keeps its previous value instead of
                // becoming null.
                if (value != null)
                {
                    sqlParams.ReSetValue(name, value);
                }
            }
        }
    }

}
