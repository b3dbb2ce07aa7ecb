// Stand-in for the SQL plug-in's manager: a SQLite database under persistentDataPath, built on first
// Awake from the SQL text shipped in Resources, with query rows mapped onto objects by column name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SimpleSQL
{
    public class SimpleSQLManager : UnityEngine.MonoBehaviour
    {
        public string databaseFile;

        private string DatabasePath
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath, databaseFile + ".db"); }
        }

        private void Awake()
        {
            if (!File.Exists(DatabasePath))
            {
                using (SqliteConnection connection = Open())
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = UnityEngine.Resources.Load<UnityEngine.TextAsset>(databaseFile).text;
                    command.ExecuteNonQuery();
                }
            }
        }

        public List<T> Query<T>(string sql, params object[] args)
        {
            List<T> rows = new List<T>();
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = Command(connection, sql, args))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    if (typeof(T).IsPrimitive || typeof(T) == typeof(string))
                    {
                        rows.Add((T)(ConvertValue(reader.GetValue(0), typeof(T)) ?? default(T)));
                        continue;
                    }
                    T row = Activator.CreateInstance<T>();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        PropertyInfo property = typeof(T).GetProperty(reader.GetName(i),
                            BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        if (property != null && property.CanWrite)
                        {
                            property.SetValue(row, ConvertValue(reader.GetValue(i), property.PropertyType));
                        }
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }

        public T QueryFirstRecord<T>(out bool recordExists, string sql, params object[] args)
        {
            List<T> rows = Query<T>(sql, args);
            recordExists = rows.Count > 0;
            return recordExists ? rows[0] : default(T);
        }

        public void Insert(object obj)
        {
            // Each public instance property becomes a column, including one with no setter, while
            // SimpleSQL maps only properties with both a getter and a setter.
            PropertyInfo[] properties = obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            PropertyInfo key = properties.FirstOrDefault(p => p.IsDefined(typeof(AutoIncrementAttribute)));
            PropertyInfo[] columns = properties.Where(p => p != key).ToArray();
            string sql = "INSERT INTO " + obj.GetType().Name + " (" + string.Join(", ", columns.Select(p => p.Name))
                + ") VALUES (" + string.Join(", ", columns.Select(p => "?")) + "); SELECT last_insert_rowid();";
            object id = Execute(sql, columns.Select(p => p.GetValue(obj)).ToArray());
            if (key != null)
            {
                key.SetValue(obj, ConvertValue(id, key.PropertyType));
            }
        }

        public void UpdateTable(object obj)
        {
            PropertyInfo[] properties = obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            PropertyInfo key = properties.First(p => p.IsDefined(typeof(PrimaryKeyAttribute)));
            PropertyInfo[] columns = properties.Where(p => p != key).ToArray();
            string sql = "UPDATE " + obj.GetType().Name + " SET " + string.Join(", ", columns.Select(p => p.Name + " = ?"))
                + " WHERE " + key.Name + " = ?";
            Execute(sql, columns.Append(key).Select(p => p.GetValue(obj)).ToArray());
        }

        private static object ConvertValue(object value, Type type)
        {
            // Convert.ChangeType throws for a nullable or enum property type, where SimpleSQL
            // reads columns into both.
            return value is DBNull ? null : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private object Execute(string sql, object[] args)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = Command(connection, sql, args))
            {
                return command.ExecuteScalar();
            }
        }

        private SqliteConnection Open()
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = DatabasePath;
            builder.Pooling = false;
            SqliteConnection connection = new SqliteConnection(builder.ToString());
            connection.Open();
            return connection;
        }

        // Numbers each '?' outside quotes (?1, ?2, ...) and binds the arguments to them in order.
        private static SqliteCommand Command(SqliteConnection connection, string sql, object[] args)
        {
            int count = 0;
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = Regex.Replace(sql, "'[^']*'|\"[^\"]*\"|\\?",
                m => m.Value == "?" ? "?" + ++count : m.Value);
            for (int i = 0; i < args.Length; i++)
            {
                command.Parameters.AddWithValue("?" + (i + 1), args[i] ?? DBNull.Value);
            }
            return command;
        }
    }
}
