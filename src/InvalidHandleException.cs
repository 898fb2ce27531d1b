/*
 * Exception with the fixed error code 6, which CodedExceptionBase stores and restores on
 * deserialization; the shorter constructors pass null for the message or inner exception they
 * omit.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class InvalidHandleException : CodedExceptionBase {
    public InvalidHandleException(string message, Exception innerException) : base(6, message, innerException) {}
    public InvalidHandleException(string message) : this(message, null) {}
    public InvalidHandleException() : this(null, null) {}
    protected InvalidHandleException(SerializationInfo info, StreamingContext context) : base(info, context) {}
}
