/*
 * An exception type adding no state; each constructor forwards its arguments to
 * ApplicationException.
 */
using System;

[Serializable]
public class AppFaultException : ApplicationException
{
	public AppFaultException (string message) : base (message)
	{
	}

	public AppFaultException (string message, Exception innerException) : base (message, innerException)
	{
	}

	/// <summary>
	/// Rebuilds the exception from serialized data during deserialization.
	/// </summary>
	protected AppFaultException (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
	{
	}

}
