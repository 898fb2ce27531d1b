/*
 * Declares a sealed, serializable AppFaultException whose message names both a property and a
 * type.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class TypeMismatchException : AppFaultException {
    /// <summary>
    /// Only type.Name, not the namespace-qualified name, goes into the message.
    /// </summary>
    public TypeMismatchException(string propertyName, Type type) : base(ResourceStrings.fqu(-1769378572) + propertyName + ResourceStrings.fqu(-1769378567) + type.Name) {
    }

    protected TypeMismatchException(SerializationInfo info, StreamingContext context) : base(info, context) {
    }
}
