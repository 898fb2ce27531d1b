/*
 * Exception whose message joins two resource strings, the caller's message and the inner
 * exception's message, keeping the inner exception attached.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class WrappedException : AppFaultException
{
    /// <summary>
    /// innerException must not be null, because its Message is read while building the text.
    /// </summary>
    public WrappedException(string message, Exception innerException) : base(ResourceStrings.fqu(-1769381325) + message + ResourceStrings.fqu(-1769381171) + innerException.Message, innerException)
    {
    }

    /// <summary>
    /// Serialization constructor; it restores state through the base class.
    /// </summary>
    protected WrappedException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
