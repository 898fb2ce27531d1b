/*
 * Exception type whose public constructors all chain into the two-argument one, which passes the
 * fixed code 1602 to CodedExceptionBase.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class InstallCanceledException : CodedExceptionBase
{
	public InstallCanceledException(string message, Exception innerException)
		: base(1602, message, innerException)
	{
	}

	public InstallCanceledException(string message)
		: this(message, null)
	{
	}

	public InstallCanceledException()
		: this(null, null)
	{
	}

	/// <summary>
	/// Deserialization constructor used with [Serializable]; it passes straight to the base.
	/// </summary>
	protected InstallCanceledException(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
	}
}
