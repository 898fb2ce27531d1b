/*
 * Exception with the fixed error code 1615, which CodedExceptionBase stores and carries through
 * serialization; the shorter constructors pass null for the message or inner exception they leave
 * out.
 */
using System;
using System.Runtime.Serialization;

[System.Serializable]
public sealed class BadQuerySyntaxException : CodedExceptionBase
{
    public BadQuerySyntaxException(string message, Exception innerException): base(1615, message, innerException)
    {
    }
    public BadQuerySyntaxException(string message): this(message, null)
    {
    }
    public BadQuerySyntaxException(): this(null, null)
    {
    }
    protected BadQuerySyntaxException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
