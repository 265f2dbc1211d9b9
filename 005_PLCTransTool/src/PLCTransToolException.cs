/*
 * Application exception that carries a message and, optionally, the exception that caused it.
 */
using System;

namespace PLCTransTool
{
    public class PLCTransToolException : Exception
    {
        public PLCTransToolException(string message)
          : base(message)
        { }

        public PLCTransToolException(string message, Exception innerException)
          : base(message, innerException)
        { }
    }
}
