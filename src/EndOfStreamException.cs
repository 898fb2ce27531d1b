/*
 * Declares a sealed, serializable AppFaultException type with the standard exception constructors,
 * including the protected one used for deserialization.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class EndOfStreamException : AppFaultException {
    /// <summary>
    /// Without an explicit message, the text is looked up through ResourceStrings.fqu.
    /// </summary>
    public EndOfStreamException() : base(ResourceStrings.fqu(-1769381458)) {
    }

    public EndOfStreamException(string message) : base(message) {
    }

    public EndOfStreamException(string message, Exception inner) : base(message, inner) {
    }

    protected EndOfStreamException(SerializationInfo info, StreamingContext context) : base(info, context) {
    }
}
