using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class PropertyException : AppFaultException
{
    /// <summary>
    /// innerException must not be null; its Message is read here.
    /// </summary>
    public PropertyException(string propertyName, Exception innerException)
        : base("Property Exception :" + propertyName + ".Exception Message:" + innerException.Message, innerException)
    {
    }

    /// <summary>
    /// Used when deserializing.
    /// </summary>
    protected PropertyException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
