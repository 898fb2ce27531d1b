/*
 * Sealed exception that passes a message, and optionally an inner exception, straight to
 * AppFaultException.
 */
using System;

public sealed class ChainedException : AppFaultException
{
    public ChainedException(string message)
        : base(message)
    {
    }

    public ChainedException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
