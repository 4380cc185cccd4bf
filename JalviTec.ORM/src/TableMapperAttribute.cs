/*
 * Tags a class with a table name and an optional description; AttributeUsage allows it only on
 * classes and at most once per class.
 */
using System;

namespace JalviTec.ORM
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class TableMapperAttribute : Attribute
    {
        public string TableName { get; set; }

        public string Description { get; set; }

        public TableMapperAttribute(string tbName, string des = "")
        {
            this.TableName = tbName;
            this.Description = des;
        }
    }
}
