using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class UnregisteredTypeException : AppFaultException
{
	/// <summary>
	/// Message places type.ToString() between two resource strings; a null type throws
	/// NullReferenceException here.
	/// </summary>
	public UnregisteredTypeException(Type type) : base(ResourceStrings.fqu(-1769380737) + type.ToString() + ResourceStrings.fqu(-1769380765))
	{
	}

	/// <summary>
	/// Used during deserialization; all state is restored by the base class.
	/// </summary>
	protected UnregisteredTypeException(SerializationInfo info, StreamingContext context) : base(info, context)
	{
	}
}
