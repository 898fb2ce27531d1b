/*
 * Wraps an exception and copies its message; innerException must not be null, because its Message
 * is read.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class WrappedException3 : AppFaultException
{
	public WrappedException3(Exception innerException)
		: base(innerException.Message, innerException)
	{
	}

	protected WrappedException3(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}
}
