/*
 * Declares a sealed, serializable AppFaultException whose message includes a column name.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class QuotedValueException : AppFaultException {
    /// <summary>
    /// The message places the column name between two looked-up resource strings.
    /// </summary>
    public QuotedValueException(string columnName) : base(ResourceStrings.fqu(-1769378649) + columnName + ResourceStrings.fqu(-1769378681)) {
    }

    protected QuotedValueException(SerializationInfo info, StreamingContext context) : base(info, context) {
    }
}
