/*
 * A StringWriter that raises an event on its string Write, string WriteLine and bare WriteLine
 * calls. The event carries the text and whether it ends a line, and it fires before the text
 * reaches the buffer.
 */
using System;
using System.IO;

namespace RenveZa.IO
{
    public class WriteOccursEventArgs : EventArgs
    {
        private string data;
        private bool newLine;
        public WriteOccursEventArgs(string data, bool newLine)
        {
            this.data = data;
            this.newLine = newLine;
        }

        public string Data
        {
            get { return data; }
        }

        public bool NewLine
        {
            get { return newLine; }
        }
    }

    public class NotifyingStringWriter : StringWriter
    {
        public delegate void WriteOccursEventHandler(object sender, WriteOccursEventArgs e);
        public event WriteOccursEventHandler OnWriteOccursHandler;
        private void onWriteOccurs(WriteOccursEventArgs e)
        {
            // Skipping the call when no handler is attached avoids a NullReferenceException.
            if (OnWriteOccursHandler != null)
            {
                OnWriteOccursHandler(this, e);
            }
        }
        public override void Write(string value)
        {
            // Handlers run before base.Write, so the buffer does not yet hold this text; NewLine
            // false marks text with no line break.
            onWriteOccurs(new WriteOccursEventArgs(value,false));
            base.Write(value);
        }
        public override void WriteLine(string value)
        {
            onWriteOccurs(new WriteOccursEventArgs(value,true));
            base.WriteLine(value);
        }
        public override void WriteLine()
        {
            // Empty Data with NewLine true reports a bare line break.
            onWriteOccurs(new WriteOccursEventArgs("",true));
            base.WriteLine();
        }
    }
}
