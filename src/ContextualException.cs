/*
 * Exception whose message joins three resource texts with the context, the detail and the inner
 * exception's message, in that order, and which keeps the inner exception as its cause.
 */
using System;
using System.Runtime.Serialization;

[System.Serializable]
public sealed class ContextualException : AppFaultException
{
    /// <summary>
    /// innerException must not be null, because its Message is read while the message is built.
    /// </summary>
    public ContextualException(string context, string detail, System.Exception innerException): base(String.Concat(new string[]{ResourceStrings.GetString(-1769381309), context, ResourceStrings.GetString(-1769378396), detail, ResourceStrings.GetString(-1769378387), innerException.Message}), innerException)
    {
    }
    protected ContextualException(SerializationInfo info, StreamingContext context): base(info, context)
    {
    }
}
