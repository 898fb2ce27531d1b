/*
 * Wraps an exception under its own message; innerException must not be null, because its Message
 * is read first.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class WrappedException4 : AppFaultException
{
    public WrappedException4(Exception innerException)
        : base(innerException.Message, innerException)
    {
    }

    protected WrappedException4(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
