// Stand-in for System.Data.OleDb's OleDbDataAdapter and OleDbCommandBuilder (Jet provider), which Mono does not
// have; built only off Windows. They are used only by the Access tables, whose connection the stand-in refuses.
using System.Data.Common;

namespace System.Data.OleDb
{
    public sealed class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
        }
    }

    /// <summary>
    /// OleDbTable makes its adapter's commands itself, so the builder only keeps the adapter.
    /// </summary>
    public sealed class OleDbCommandBuilder
    {
        private OleDbDataAdapter _adapter;

        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            _adapter = adapter;
        }
    }
}
