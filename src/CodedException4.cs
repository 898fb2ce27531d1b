/*
 * Sealed exception whose message concatenates two resource strings with a caller's detail text and
 * integer code.
 */
using System;

[Serializable]
public sealed class CodedException4 : AppFaultException
{
    public CodedException4(string detail, int code) : base(ResourceStrings.fqu(-1769378572) + detail + ResourceStrings.fqu(-1769378600) + code.ToString())
    {
    }

    /// <summary>
    /// Lets serialization rebuild the exception from stored data.
    /// </summary>
    private CodedException4(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }
}
