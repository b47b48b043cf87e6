/*
 * Lists the tables of an OLE DB database as AccessTable objects, reading the provider's schema
 * rowset on a connection that is opened and closed inside GetTables.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace DbViewer.DAL
{
    public class AccessTable : OleDbTable
    {
        public AccessTable(Database db, String tableName)
            : base(db, tableName)
        {
        }
        public static ArrayList GetTables(Database db)
        {
            ArrayList tableList = new ArrayList();

            OleDbConnection cnn = new OleDbConnection(db.ConnectionString);
            cnn.Open();
            // The fourth restriction filters TABLE_TYPE to TABLE, so views and system tables are
            // left out of the rowset.
            DataTable dt = cnn.GetOleDbSchemaTable(
                System.Data.OleDb.OleDbSchemaGuid.Tables,
                new object[] { null, null, null, "TABLE" });

            foreach (DataRow dr in dt.Rows)
            {
                // string.Format turns a DBNull name into an empty string rather than throwing.
                string name = string.Format("{0}", dr["TABLE_NAME"]);
                tableList.Add(new AccessTable(db, name));
            }
            cnn.Close();
            return tableList;
        }
    }

}
