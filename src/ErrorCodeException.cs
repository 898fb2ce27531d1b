using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class ErrorCodeException : AppFaultException
{
    public ErrorCodeException(int level)
        : base("Warning level must be less than " + level + " (inclusive).")
    {
    }

    /// <summary>
    /// Deserialization constructor, which the formatter calls to rebuild this exception.
    /// </summary>
    protected ErrorCodeException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
