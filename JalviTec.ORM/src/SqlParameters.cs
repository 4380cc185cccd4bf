/*
 * Collects named query parameters in one dictionary keyed by the CleanKeyWord form of each name,
 * so a later add under an equivalent name replaces the earlier entry. Every public Add overload
 * funnels into AddParamInfo, which records only the options actually supplied. Before execution
 * the collection is converted into Dapper DynamicParameters or a SqlSugar SugarParameter array.
 * Those converted objects stay in fields, so values returned by the database can be read later
 * through Get<T> or copied back with ReSetValue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using JalviTec.ORM.Common;

namespace JalviTec.ORM
{
    public class SqlParameters
    {
        /// <summary>
        /// The Dapper bag that GetDapperParameters fills and that Get&lt;T&gt; checks first.
        /// </summary>
        private Dapper.DynamicParameters dynamicParameters = new Dapper.DynamicParameters();
        /// <summary>
        /// Rebuilt from the dictionary on every GetSugarParameters call; Get&lt;T&gt; and
        /// ReSetValue also look values up here after a SqlSugar run.
        /// </summary>
        private IList<SqlSugar.SugarParameter> sugarParameters = new List<SqlSugar.SugarParameter>();
        /// <summary>
        /// Keyed by cleaned name. ParamInfo.Name still holds the raw name when the entry came from
        /// one of the internal constructors.
        /// </summary>
        private IDictionary<string, ParamInfo> parameters = new Dictionary<string, ParamInfo>();
        public SqlParameters()
        {
            init();
        }

        internal SqlParameters(IDictionary<string, object> parameters)
        {
            init();
            // A null or empty dictionary yields an empty collection. Otherwise each key is stored
            // under its cleaned form while ParamInfo keeps the raw name, and entries get Input
            // direction with no DbType.
            if (parameters == null || parameters.Count() <= 0) return;
            foreach (var m in parameters)
            {
                var name = m.Key;
                this.parameters[name.CleanKeyWord()] = new ParamInfo
                {
                    Name = name,
                    Value = m.Value,
                    ParameterDirection = ParameterDirection.Input,
                };
            }
        }
        void init()
        {
            // Replaces the Dapper bag and empties the dictionary and the SugarParameter list, so
            // every constructor starts from a blank state.
            dynamicParameters = new Dapper.DynamicParameters();
            parameters = (parameters ?? new Dictionary<string, ParamInfo>());
            parameters?.Clear();
            sugarParameters?.Clear();
        }
        internal SqlParameters(IList<SqlSugar.SugarParameter> parameters)
        {
            init();
            // Copies value, type, direction, precision, scale and size from each SugarParameter
            // and keeps its original name.
            if (parameters == null || parameters.Count() <= 0) return;
            foreach (var m in parameters)
            {
                this.parameters[m.ParameterName.CleanKeyWord()] = new ParamInfo
                {

                    Value = m.Value,
                    DbType = m.DbType,
                    Name = m.ParameterName,
                    ParameterDirection = m.Direction,
                    Precision = m.Precision,
                    Scale = m.Scale,
                    Size = m.Size,
                };

            }
        }

        public void Add(string name, object value)
        {
            AddParamInfo(name, value, null, direction: ParameterDirection.Input);
        }

        public void Add(string name, object value, DbType dbType)
        {
            AddParamInfo(name, value, dbType, direction: ParameterDirection.Input);
        }

        public void AddOutParams(string name, object value, DbType dbType, int? size = null)
        {
            AddParamInfo(name, value, dbType, direction: ParameterDirection.Output, size: size);
        }

        /// <summary>
        /// A null value is replaced only by a non-blank default: AddString("a", null, "x") stores
        /// "x", while AddString("a", null) stores null. No direction is passed, so the entry's
        /// direction stays unset.
        /// </summary>
        public void AddString(string name, string value, string nullDefaultValue = "")
        {
            if (value == null && !string.IsNullOrWhiteSpace(nullDefaultValue))
            {
                value = nullDefaultValue;
            }
            AddParamInfo(name, value, DbType.String);
        }

        public void AddInt(string name, int? value, int? nullDefaultValue = null)
        {
            if (value == null && nullDefaultValue != null)
            {
                value = nullDefaultValue;
            }
            AddParamInfo(name, value, DbType.Int32);
        }

        /// <summary>
        /// The int default widens implicitly to decimal, so AddDecimal("p", null, 5) stores 5m.
        /// </summary>
        public void AddDecimal(string name, decimal? value, int? nullDefaultValue = null)
        {
            if (value == null && nullDefaultValue != null)
            {
                value = nullDefaultValue;
            }
            AddParamInfo(name, value, DbType.Decimal);
        }
        /// <summary>
        /// Marks the value as Structured, a table-valued parameter; a blank typeName leaves
        /// TypeName unset.
        /// </summary>
        public void AddDataTable(string name, DataTable value, string typeName = "")
        {
            AddParamInfo(name, value, typeName: typeName, sqlDbType: SqlDbType.Structured);
        }
        public void Add(string name, DataTable dt, string typeName)
        {
            AddParamInfo(name, dt, typeName: typeName, sqlDbType: SqlDbType.Structured);
        }
        public void Add(string name, object value, ParameterDirection direction)
        {
            AddParamInfo(name, value, null, direction);
        }

        public void Add(string name, object value, DbType? dbType = null, ParameterDirection? direction = null, int? size = null, byte? precision = null, byte? scale = null)
        {
            AddParamInfo(name, value, dbType, direction, size, precision, scale);
        }

        /// <summary>
        /// Builds one ParamInfo under the cleaned name and copies only the non-null options, so
        /// unspecified settings stay null and the converters skip them. A DataTable value is marked
        /// Structured unless a SqlDbType was given. Adding a name that is already present
        /// overwrites the previous entry.
        /// </summary>
        void AddParamInfo(string name, object value, DbType? dbType = null, ParameterDirection? direction = null, int? size = null, byte? precision = null, byte? scale = null, SqlDbType? sqlDbType = null, string typeName = "")
        {
            if (value is DataTable)
            {
                sqlDbType = sqlDbType ?? SqlDbType.Structured;
            }
            var dealName = name.CleanKeyWord();
            // Unlike the internal constructors, this path stores the cleaned name in
            // ParamInfo.Name as well.
            var paramInfo = new ParamInfo(dealName, value);
            if (dbType != null) paramInfo.DbType = dbType;
            if (direction != null) paramInfo.ParameterDirection = direction;
            if (size != null) { paramInfo.Size = size; }
            if (precision != null) { paramInfo.Precision = precision; }
            if (scale != null) { paramInfo.Scale = scale; }
            if (!string.IsNullOrWhiteSpace(typeName)) paramInfo.TypeName = typeName;
            if (sqlDbType != null) paramInfo.SqlDbType = sqlDbType;
            parameters[dealName] = paramInfo;
        }


        public int Count()
        {
            return parameters.Count();
        }
        internal SqlSugar.SugarParameter[] GetSugarParameters()
        {
            // Clearing first stops repeated calls from duplicating entries.
            sugarParameters.Clear();
            foreach (var p in parameters.Values.ToArray())
            {
                sugarParameters.Add(p.ToSugarParameter());
            }
            return sugarParameters.ToArray();
        }

        /// <summary>
        /// Writes every entry into the instance's single DynamicParameters, renaming each through
        /// AttKeyWord. A DataTable value becomes a table-valued parameter, and its type name is
        /// passed only when it is non-blank.
        /// </summary>
        internal Dapper.DynamicParameters GetDapperParameters()
        {
            foreach (var p in parameters.Values.ToArray())
            {
                var value = p.Value;
                if (p.Value is DataTable)
                {
                    string typeName = null;
                    if (!string.IsNullOrWhiteSpace(p.TypeName))
                    {
                        typeName = p.TypeName;
                    }
                    value = (p.Value as DataTable).AsTableValuedParameter(typeName);
                }
                dynamicParameters.Add(p.Name.AttKeyWord(), value, dbType: p.DbType, direction: p.ParameterDirection, p.Size, p.Precision, p.Scale);
            }
            return dynamicParameters;
        }

        /// <summary>
        /// Returns null, rather than throwing, when no entry matches the cleaned name.
        /// </summary>
        internal ParamInfo Get(string name)
        {
            if (parameters.TryGetValue(name.CleanKeyWord(), out var param))
            {
                return param;
            }
            return null;
        }
        /// <summary>
        /// Returns a copied list of the cleaned keys, so callers can iterate over it while
        /// ReSetValue changes entries.
        /// </summary>
        internal IEnumerable<string> ParameterNames => parameters.Keys.ToList();
        /// <summary>
        /// Writes the value into the dictionary entry and into the first SugarParameter whose
        /// cleaned name matches; a name with no match in either is ignored.
        /// </summary>
        internal void ReSetValue(string name, object value)
        {
            if (parameters.TryGetValue(name.CleanKeyWord(), out var param))
            {
                param.Value = value;
            }
            var sugarParam = sugarParameters?.Where(pre => pre.ParameterName.CleanKeyWord() == name.CleanKeyWord())?.FirstOrDefault();
            if (sugarParam != null)
            {
                sugarParam.Value = value;
            }

        }


        /// <summary>
        /// Looks in the Dapper bag first, then the last-built SugarParameter list, then the
        /// dictionary, and returns from the first one that knows the name. Null and DBNull become
        /// default(T); any other value is cast directly, so a stored int read with Get&lt;long&gt;
        /// throws InvalidCastException.
        /// </summary>
        public T Get<T>(string name)
        {
            if (dynamicParameters.ParameterNames?.Count() > 0 && dynamicParameters.ParameterNames.Any(pre => pre.CleanKeyWord() == name.CleanKeyWord()))
            {
                var value = dynamicParameters.Get<T>(name);
                return value;
            }
            var sugarParam = sugarParameters?.Where(re => re.ParameterName.CleanKeyWord() == name.CleanKeyWord())?.FirstOrDefault();
            if (sugarParam != null)
            {
                var value = sugarParam.Value;
                if (value == DBNull.Value || value == null)
                {
                    return default(T);
                }
                return (T)value;
            }
            if (parameters.TryGetValue(name.CleanKeyWord(), out var param))
            {
                var value = param.Value;
                if (value == DBNull.Value || value == null)
                {
                    return default(T);
                }
                return (T)value;
            }
            return default(T);
        }



        /// <summary>
        /// Per-parameter record. A null option field means "not specified", and ToSugarParameter
        /// copies a field only when it is set.
        /// </summary>
        internal sealed class ParamInfo
        {
            public string Name { get; set; } = null;
            public object Value { get; set; }
            public IDbDataParameter AttachedParam { get; set; } = null;
            public ParameterDirection? ParameterDirection { get; set; }
            public DbType? DbType { get; set; }
            public int? Size { get; set; }
            internal Action<object, SqlParameters> OutputCallback { get; set; }
            internal object OutputTarget { get; set; } = null;
            internal bool CameFromTemplate { get; set; }
            public byte? Precision { get; set; }
            public byte? Scale { get; set; }
            public string TypeName { get; set; }

            public SqlDbType? SqlDbType { get; set; }
            internal ParamInfo()
            {

            }
            internal ParamInfo(string name, object value)
            {
                this.Name = name;
                this.Value = value;
            }

            /// <summary>
            /// Copies only the options that were set; SqlDbType is carried over as CustomDbType.
            /// </summary>
            internal SqlSugar.SugarParameter ToSugarParameter()
            {
                var result = new SqlSugar.SugarParameter(Name, Value);
                if (ParameterDirection != null)
                {
                    result.Direction = ParameterDirection ?? System.Data.ParameterDirection.Input;
                }
                if (DbType != null)
                {
                    result.DbType = DbType ?? System.Data.DbType.String;
                }
                if (Size != null)
                {
                    result.Size = Size ?? 0;
                }
                if (Precision != null)
                {
                    result.Precision = Precision ?? 0;
                }
                if (Scale != null)
                {
                    result.Scale = Scale ?? 0;
                }
                if (SqlDbType != null) result.CustomDbType = SqlDbType;
                if (!string.IsNullOrWhiteSpace(TypeName)) result.TypeName = TypeName;
                return result;
            }
        }

    }
}
