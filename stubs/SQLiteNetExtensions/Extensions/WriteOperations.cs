// Replacement of the outside library SQLiteNetExtensions, written from its callers in 012.
using System;
using System.Collections;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    public static class WriteOperations
    {
        public static void InsertWithChildren(this SQLiteConnection conn, object element, bool recursive = false) =>
            Insert(conn, element, false, recursive);

        public static void InsertOrReplaceWithChildren(this SQLiteConnection conn, object element, bool recursive = false) =>
            Insert(conn, element, true, recursive);

        public static void InsertAllWithChildren(this SQLiteConnection conn, IEnumerable elements, bool recursive = false)
        {
            foreach (var element in elements)
                Insert(conn, element, false, recursive);
        }

        public static void InsertOrReplaceAllWithChildren(this SQLiteConnection conn, IEnumerable elements, bool recursive = false)
        {
            foreach (var element in elements)
                Insert(conn, element, true, recursive);
        }

        /// <summary>
        /// With recursive, the children stored under the element (and theirs) whose relationship
        /// cascades deletes go first; without it only the element's row goes.
        /// </summary>
        public static void Delete(this SQLiteConnection conn, object element, bool recursive)
        {
            if (recursive)
            {
                foreach (var relationship in Relationship.Of(element.GetType(), CascadeOperation.CascadeDelete))
                    relationship.Load(conn, element).ForEach(c => conn.Delete(c, true));
            }
            conn.Delete(element);
        }

        /// <summary>
        /// Writes the element, then its cascading children with the element's key in their foreign
        /// key; children stored under that key before and not written again are unlinked. Without
        /// recursive, the children's own children are not written.
        /// </summary>
        private static void Insert(SQLiteConnection conn, object element, bool replace, bool recursive)
        {
            InsertElement(conn, element, replace);
            var key = Relationship.KeyOf(conn, element);
            foreach (var relationship in Relationship.Of(element.GetType(), CascadeOperation.CascadeInsert))
            {
                var (table, column) = relationship.ForeignKeyColumn(conn);
                conn.Execute($"update \"{table}\" set \"{column}\" = null where \"{column}\" = ?", key);
                foreach (var child in relationship.Children(element))
                {
                    relationship.ForeignKey.SetValue(child, key);
                    if (recursive)
                        Insert(conn, child, replace, true);
                    else
                        InsertElement(conn, child, replace);
                }
            }
        }

        /// <summary>
        /// An auto-increment key still at zero is a new row, so it is inserted rather than replaced.
        /// </summary>
        private static void InsertElement(SQLiteConnection conn, object element, bool replace)
        {
            var pk = conn.GetMapping(element.GetType()).PK;
            if (replace && !(pk != null && pk.IsAutoInc && Convert.ToInt64(pk.GetValue(element)) == 0))
                conn.InsertOrReplace(element);
            else
                conn.Insert(element);
        }
    }
}
