using System;

namespace PLCTransTool
{
    /// <summary>
    /// Exception raised by this tool, with a message for the user and optionally the underlying
    /// cause.
    /// </summary>
    public class PLCTransToolException : Exception
    {
        public PLCTransToolException(string messsage)
          : base(messsage)
        { }

        public PLCTransToolException(string messsage, Exception innnerException)
          : base(messsage, innnerException)
        { }
    }
}
