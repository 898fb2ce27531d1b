using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class WrappedException2 : AppFaultException
{
    /// <summary>
    /// e must not be null; its Message is read here.
    /// </summary>
    public WrappedException2(string Prop, Exception e)
        : base("Property Exception :" + Prop + ".Exception Message:" + e.Message, e)
    {
    }

    /// <summary>
    /// Used when deserializing.
    /// </summary>
    protected WrappedException2(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
