/*
 * Serializable exception whose message puts the given count between two resource strings.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class CodedException3 : AppFaultException
{
    public CodedException3(int count)
		: base(ResourceStrings.fqu(-1769381278) + count.ToString() + ResourceStrings.fqu(-1769381289))
    {
    }

    /// <summary>
    /// Deserialization constructor; the base class rebuilds the state from the stored data.
    /// </summary>
    protected CodedException3(SerializationInfo info, StreamingContext context)
		: base(info, context)
    {
    }
}
