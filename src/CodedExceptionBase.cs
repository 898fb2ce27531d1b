using System;
using System.Runtime.Serialization;

/// <summary>
/// Base of the exceptions that carry a fixed error code.
/// </summary>
[Serializable]
public class CodedExceptionBase : AppFaultException
{
	private int errorCode;

	public CodedExceptionBase (int errorCode, string message, Exception innerException) : base (message, innerException)
	{
		this.errorCode = errorCode;
	}

	/// <summary>
	/// Deserialization calls this constructor; the code is restored with the rest of the exception.
	/// </summary>
	protected CodedExceptionBase (SerializationInfo info, StreamingContext context) : base (info, context)
	{
		errorCode = info.GetInt32 ("ErrorCode");
	}

	public override void GetObjectData (SerializationInfo info, StreamingContext context)
	{
		base.GetObjectData (info, context);
		info.AddValue ("ErrorCode", errorCode);
	}

	public int GetErrorCode ()
	{
		return errorCode;
	}
}
