// Replacement of the outside library SQLiteNetExtensions, written from its callers in 012.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    public static class ReadOperations
    {
        /// <summary>
        /// Fills every relationship property of the element from the child tables; with recursive,
        /// the children's own relationships that cascade reads are filled too.
        /// </summary>
        public static void GetChildren<T>(this SQLiteConnection conn, T element, bool recursive = false)
        {
            foreach (var relationship in Relationship.Of(element.GetType()))
            {
                var children = relationship.Load(conn, element);
                if (recursive && relationship.Attribute.CascadeOperations.HasFlag(CascadeOperation.CascadeRead))
                    children.ForEach(c => conn.GetChildren(c, true));
                relationship.Set(element, children);
            }
        }

        public static List<T> GetAllWithChildren<T>(this SQLiteConnection conn, Expression<Func<T, bool>> filter = null, bool recursive = false)
            where T : new()
        {
            var elements = filter == null ? conn.Table<T>().ToList() : conn.Table<T>().Where(filter).ToList();
            elements.ForEach(e => conn.GetChildren(e, recursive));
            return elements;
        }
    }
}
