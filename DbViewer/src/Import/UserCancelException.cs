/*
 * Parameterless exception type that carries no message or data beyond its type.
 */
using System;

namespace DbViewer.Import
{
    class UserCancelException : Exception
    {
        public UserCancelException() : base() { }
    }
}
