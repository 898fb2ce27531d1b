using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class CodedException2 : CodedExceptionBase {
    /// <summary>
    /// All constructors funnel here, so every instance carries error code 6.
    /// </summary>
    public CodedException2(string message, Exception innerException) : base(6, message, innerException) {}
    public CodedException2(string message) : this(message, null) {}
    public CodedException2() : this(null, null) {}
    protected CodedException2(SerializationInfo info, StreamingContext context) : base(info, context) {}
}
