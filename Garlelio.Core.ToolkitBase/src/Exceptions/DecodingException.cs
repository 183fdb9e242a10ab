/*
 * Declares two exception types that carry only a message, so callers can catch decoding failures
 * and saving failures separately.
 */
using System;

namespace Garlelio.Core.ToolkitBase.Exceptions
{
    public class DecodingException : System.Exception
    {
        public DecodingException(string message) : base(message) { }
    }

    public class SavingException : System.Exception
    {
        public SavingException (string message): base (message) { }
    }
}
