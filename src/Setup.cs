using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class WrappedException3 : AppFaultException
{
	/// <summary>
	/// A null innerException throws here, since its Message is read first.
	/// </summary>
	public WrappedException3(Exception innerException)
		: base(innerException.Message, innerException)
	{
	}

	protected WrappedException3(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}
}

[Serializable]
public sealed class CodedException5 : CodedExceptionBase
{
	/// <summary>
	/// Every constructor funnels here, so all instances carry exit code 1602, the user-cancelled
	/// code.
	/// </summary>
	public CodedException5(string message, Exception innerException)
		: base(1602, message, innerException)
	{
	}

	public CodedException5(string message)
		: this(message, null)
	{
	}

	public CodedException5()
		: this(null, null)
	{
	}

	protected CodedException5(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}
}
