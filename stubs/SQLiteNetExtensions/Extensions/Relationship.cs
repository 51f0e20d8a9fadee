// Replacement of the outside library SQLiteNetExtensions, written from its callers in 012.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    /// <summary>
    /// One relationship property of a parent type and the child property that holds the parent's key.
    /// </summary>
    internal class Relationship
    {
        private Relationship(PropertyInfo property, RelationshipAttribute attribute)
        {
            Property = property;
            Attribute = attribute;
            IsList = property.PropertyType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(property.PropertyType);
            ChildType = IsList ? property.PropertyType.GetGenericArguments().Single() : property.PropertyType;
            // To find the key, this stub looks only on the child type for a ForeignKey that names
            // the declaring type. A ManyToOne whose key sits on the declaring type itself
            // therefore throws here. SQLiteNetExtensions reads such a key from the declaring type.
            ForeignKey = ChildType.GetProperties().FirstOrDefault(p => p.GetCustomAttribute<ForeignKeyAttribute>()?.ForeignType == property.DeclaringType)
                ?? throw new InvalidOperationException($"{ChildType.Name} has no [ForeignKey(typeof({property.DeclaringType.Name}))] property");
        }

        public PropertyInfo Property { get; }
        public RelationshipAttribute Attribute { get; }
        public bool IsList { get; }
        public Type ChildType { get; }
        public PropertyInfo ForeignKey { get; }

        public static IEnumerable<Relationship> Of(Type type, CascadeOperation cascade = CascadeOperation.None) =>
            type.GetProperties()
                .Select(p => new { Property = p, Attribute = p.GetCustomAttribute<RelationshipAttribute>() })
                .Where(p => p.Attribute != null && p.Attribute.CascadeOperations.HasFlag(cascade))
                .Select(p => new Relationship(p.Property, p.Attribute));

        public static object KeyOf(SQLiteConnection conn, object element) => conn.GetMapping(element.GetType()).PK.GetValue(element);

        /// <summary>
        /// The SQL name of the child's foreign key column and of its table.
        /// </summary>
        public (string Table, string Column) ForeignKeyColumn(SQLiteConnection conn)
        {
            var mapping = conn.GetMapping(ChildType);
            return (mapping.TableName, mapping.FindColumnWithPropertyName(ForeignKey.Name).Name);
        }

        public List<object> Load(SQLiteConnection conn, object parent)
        {
            var (table, column) = ForeignKeyColumn(conn);
            return conn.Query(conn.GetMapping(ChildType), $"select * from \"{table}\" where \"{column}\" = ?", KeyOf(conn, parent));
        }

        public IEnumerable<object> Children(object parent)
        {
            var value = Property.GetValue(parent);
            return value == null ? Enumerable.Empty<object>() : IsList ? ((IEnumerable)value).Cast<object>() : new[] { value };
        }

        public void Set(object parent, List<object> children)
        {
            if (!IsList)
            {
                Property.SetValue(parent, children.FirstOrDefault());
                return;
            }
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(ChildType));
            children.ForEach(c => list.Add(c));
            Property.SetValue(parent, list);
        }
    }
}
