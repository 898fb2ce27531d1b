using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class SerializedFailure : AppFaultException
{
    public SerializedFailure(string message)
        : base(message)
    {
    }

    public SerializedFailure(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>
    /// Deserialization constructor, which the formatter calls to restore a saved instance.
    /// </summary>
    protected SerializedFailure(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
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
[Serializable]
public sealed class WrappedException4 : AppFaultException
{
    /// <summary>
    /// A null innerException throws NullReferenceException, because its Message is read before the
    /// base constructor runs.
    /// </summary>
    public WrappedException4(Exception innerException)
        : base(innerException.Message, innerException)
    {
    }

    protected WrappedException4(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
