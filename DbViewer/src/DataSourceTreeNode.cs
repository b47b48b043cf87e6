/*
 * Tree node for one data source. Connect fills it with one child node per table of its Database
 * and reports the outcome through a DMWTransaction.
 */
using System;
using System.Windows.Forms;
using DbViewer.DAL;
using RenveZa.Data;

namespace DbViewer
{

    public class DataSourceTreeNode : TreeNode
    {
        #region private members

        private Database db;
        private bool connected = false;

        #endregion

        public DataSourceTreeNode(Database db, string name)
        {
            this.db = db;
            this.Text = name;
            ImageIndex = 2;
            SelectedImageIndex = 2;
        }

        public bool Connected
        {
            get { return connected; }
        }

        /// <summary>
        /// Connects the node to the datasource
        /// </summary>
        public DMWTransaction Connect()
        {
            // The transaction is built with false and set to true only after every table node is
            // added. On failure, any nodes already added stay, and the message carries the
            // exception text.
            DMWTransaction t = new DMWTransaction(false);
            try
            {
                foreach (DAL.Table table in db.GetTables())
                {
                    Nodes.Add(new DataTableTreeNode(table));
                }
                connected = true;
                t.Status = true;
            }
            catch (Exception ex)
            {
                t.Message = "Can't get tables. " + ex.Message;
            }
            return t;
        }
    }
}
