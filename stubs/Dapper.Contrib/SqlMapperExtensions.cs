// Stand-in for the Dapper.Contrib package, which the package registry here does not serve. It holds
// only what DP900Library calls: the Table, Key and Computed attributes and the Get, GetAll, Insert,
// Update and Delete extensions on IDbConnection, built on Dapper for SQLite. One table per [Table];
// the key is the [Key] property, else the property named Id in any case; [Computed] properties are
// not columns, every other public property is.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Dapper.Contrib.Extensions
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string tableName) { Name = tableName; }
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class KeyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class ComputedAttribute : Attribute { }

    public static class SqlMapperExtensions
    {
        public static T Get<T>(this IDbConnection connection, object id) where T : class
        {
            return connection.QueryFirstOrDefault<T>($"SELECT * FROM {TableName(typeof(T))} WHERE {KeyOf(typeof(T)).Name} = @id", new { id });
        }

        public static IEnumerable<T> GetAll<T>(this IDbConnection connection) where T : class
        {
            return connection.Query<T>("SELECT * FROM " + TableName(typeof(T)));
        }

        /// <summary>
        /// One entity: inserts it, writes the new key into its key property and returns the key.
        /// A list: inserts each entity and returns how many were inserted.
        /// </summary>
        public static long Insert<T>(this IDbConnection connection, T entityToInsert) where T : class
        {
            if (entityToInsert is IEnumerable list)
            {
                long count = 0;
                foreach (object entity in list)
                {
                    InsertOne(connection, entity);
                    count++;
                }
                return count;
            }
            return InsertOne(connection, entityToInsert);
        }

        /// <summary>
        /// Writes every column of the row with the entity's key; true when a row changed.
        /// </summary>
        public static bool Update<T>(this IDbConnection connection, T entityToUpdate) where T : class
        {
            return ForEach(entityToUpdate, entity =>
            {
                Type type = entity.GetType();
                string set = string.Join(", ", Columns(type).Select(c => c.Name + " = @" + c.Name));
                return connection.Execute($"UPDATE {TableName(type)} SET {set} WHERE {KeyOf(type).Name} = @{KeyOf(type).Name}", entity);
            });
        }

        /// <summary>
        /// Deletes the row with the entity's key; true when a row was deleted.
        /// </summary>
        public static bool Delete<T>(this IDbConnection connection, T entityToDelete) where T : class
        {
            return ForEach(entityToDelete, entity =>
            {
                Type type = entity.GetType();
                return connection.Execute($"DELETE FROM {TableName(type)} WHERE {KeyOf(type).Name} = @{KeyOf(type).Name}", entity);
            });
        }

        private static long InsertOne(IDbConnection connection, object entity)
        {
            Type type = entity.GetType();
            List<PropertyInfo> columns = Columns(type);
            // last_insert_rowid() is read in the same command, since Dapper closes the connection
            // after each call.
            long id = connection.ExecuteScalar<long>(
                $"INSERT INTO {TableName(type)} ({string.Join(", ", columns.Select(c => c.Name))}) " +
                $"VALUES ({string.Join(", ", columns.Select(c => "@" + c.Name))}); SELECT last_insert_rowid()", entity);
            PropertyInfo key = KeyOf(type);
            key.SetValue(entity, Convert.ChangeType(id, key.PropertyType));
            return id;
        }

        private static bool ForEach(object entityOrList, Func<object, int> action)
        {
            IEnumerable entities = entityOrList as IEnumerable ?? new[] { entityOrList };
            int changed = 0;
            foreach (object entity in entities)
            {
                changed += action(entity);
            }
            return changed > 0;
        }

        private static string TableName(Type type)
        {
            return type.GetCustomAttribute<TableAttribute>()?.Name ?? type.Name;
        }

        private static PropertyInfo KeyOf(Type type)
        {
            PropertyInfo[] properties = type.GetProperties();
            return properties.FirstOrDefault(p => p.IsDefined(typeof(KeyAttribute)))
                ?? properties.First(p => string.Equals(p.Name, "Id", StringComparison.OrdinalIgnoreCase));
        }

        private static List<PropertyInfo> Columns(Type type)
        {
            PropertyInfo key = KeyOf(type);
            return type.GetProperties().Where(p => p != key && !p.IsDefined(typeof(ComputedAttribute))).ToList();
        }
    }
}
