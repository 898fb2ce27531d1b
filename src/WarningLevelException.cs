/*
 * Defines a serializable exception for an out-of-range warning level, with the limit written into
 * its message.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class WarningLevelException : AppFaultException
{
    public WarningLevelException(int level)
        : base("Warning level must be less than " + level + " (inclusive).")
    {
    }

    /// <summary>
    /// Rebuilds the exception during deserialization by handing the stored data to the base class.
    /// </summary>
    protected WarningLevelException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
