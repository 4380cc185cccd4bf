using System;
using Galbenia.Web.Script;

namespace Web.Tests.Data
{
    /// <summary>
    /// A database of the test's own on the MariaDB that .ci/run starts on 127.0.0.1 (user
    /// backend/backend), made with the given schema and dropped at the end.
    /// </summary>
    internal sealed class TestDatabase : IDisposable
    {
        private const string Server = "Server=127.0.0.1;Port=3306;Uid=backend;Pwd=backend;";
        private readonly string name = "webtest_" + Guid.NewGuid().ToString("N").Substring(0, 12);

        internal TestDatabase(string schema)
        {
            new DbHelper(Server, true).ExecuteNonQuerySQL("create database " + name);
            new DbHelper(ConnectionString, true).ExecuteNonQuerySQL(schema);
        }

        internal string ConnectionString => Server + "Database=" + name + ";";

        public void Dispose()
        {
            new DbHelper(Server, true).ExecuteNonQuerySQL("drop database if exists " + name);
        }
    }
}
