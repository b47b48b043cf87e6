/*
 * Turns the DbTypes enumeration into an ArrayList through Tools.EnumForBinding, for binding
 * database-type choices.
 */
using System.Collections;
using System.Data.OleDb;
using System.Data.OracleClient;
using RenveZa.Collection;

namespace DbViewer.DAL
{
    public static class DAL
    {
        public static ArrayList GetDbTypes()
        {
            return Tools.EnumForBinding(typeof(DbTypes));
        }
    }

}
