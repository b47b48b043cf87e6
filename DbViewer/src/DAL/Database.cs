/*
 * Holds the settings for one database connection, builds the matching connection string from them,
 * and passes table listing to the table class for its type. The file-based types, Access and DBF,
 * use only DbFile. MySQL and MSSQL use the host, database name, user and password. Table listing
 * works for Access, MySQL and MSSQL; for a DBF database, GetTables throws.
 */
using System;
using System.Collections;

namespace DbViewer.DAL
{
    public enum TableStatus
    {
        Normal,
        Busy
    }

    public enum DbTypes
    {
        DBF,
        Access,
        MySQL,
        MSSQL
    }

    public enum DBFDriverTypes
    {
        VisualFoxPro,
        dBASE
    }

    public class Database
    {
        private static int foxProInstalled = 0;
        private string host;
        private string dbName;
        private string dbUser;
        private string dbPass;
        private string dbFile;
        private DbTypes dbType;

        #region Accessors

        public string DbName
        {
            get { return dbName; }
            set { dbName = value; }
        }
        public string Host
        {
            get { return host; }
            set { host = value; }
        }
        public DbTypes DbType
        {
            get { return dbType; }
            set { dbType = value; }
        }
        public string DbUser
        {
            get { return dbUser; }
            set { dbUser = value; }
        }
        public string DbPass
        {
            get { return dbPass; }
            set { dbPass = value; }
        }
        /// <summary>
        /// The string is built anew on each read from the current fields, so the setters may be
        /// called in any order. Access and DBF both go through the Jet OLE DB provider with DbFile
        /// as the data source, and DBF adds the dBASE III extended properties. Every other type
        /// gets a host, catalog, user and password string.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                string ret = string.Empty;
                if (dbType == DbTypes.Access)
                    ret = "PROVIDER=Microsoft.Jet.OLEDB.4.0;"
                    + "DATA SOURCE=" + dbFile;
                else if (dbType == DbTypes.DBF)
                    ret = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dbFile
                        + ";Extended Properties=dBASE III;Mode = Read|Write|Share Deny None";
                else
                    ret = "Data Source=" + host + ";initial catalog=" + dbName + ";User Id=" + dbUser + ";Password=" + dbPass;
                return ret;
            }
        }
        public string DbFile
        {
            get { return dbFile; }
            set { dbFile = value; }
        }

        #endregion

        /// <summary>
        /// Returns all the tables of the selected database
        /// </summary>
        /// <returns></returns>
        public ArrayList GetTables()
        {
            ArrayList ret = new ArrayList();
            // The empty list is always replaced, or the method throws. DBF is one of the types
            // that reaches the default branch.
            switch (dbType)
            {
                case DbTypes.Access:
                    ret = AccessTable.GetTables(this);
                    break;
                case DbTypes.MySQL:
                    ret = MySQLTable.GetTables(this);
                    break;
                case DbTypes.MSSQL:
                    ret = MSSQLTable.GetTables(this);
                    break;
                default:
                    throw new Exception("Can't get tables list for this database type - " + dbType);
            }
            return ret;
        }

        public Database()
        {
        }
    }
}
