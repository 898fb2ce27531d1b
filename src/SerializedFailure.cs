/*
 * Serializable exception with a message and an optional inner exception; its protected constructor
 * rebuilds it from SerializationInfo when it is deserialized.
 */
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

    protected SerializedFailure(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
