using System;

namespace RenveZa.Data
{
    /// <summary>
    /// Outcome of a data operation: whether it succeeded and, when it did not, why.
    /// </summary>
    public class DMWTransaction
    {
        private bool status;
        private string message = string.Empty;

        public DMWTransaction(bool status)
        {
            this.status = status;
        }

        public bool Status
        {
            get { return status; }
            set { status = value; }
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }
    }
}
