// Stand-in for the SQL plug-in's column attributes: markers read by SimpleSQLManager.Insert and UpdateTable.
using System;

namespace SimpleSQL
{
    public class PrimaryKeyAttribute : Attribute
    {
    }

    public class AutoIncrementAttribute : Attribute
    {
    }

    public class DefaultAttribute : Attribute
    {
        public DefaultAttribute(object value)
        {
        }
    }
}
