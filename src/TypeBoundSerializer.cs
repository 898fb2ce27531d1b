#region

using System;
using System.ComponentModel;

#endregion

/// <summary>
/// A serializer bound to a specific type. The toolbox does not show it.
/// </summary>
[ToolboxItem(false)]
public sealed class TypeBoundSerializer : SerializerBase
{
    /// <summary>
    /// Initializes a new instance of the TypeBoundSerializer class.
    /// </summary>
    /// <param name="type">The type handled by this serializer.</param>
    public TypeBoundSerializer(System.Type type) : base(type)
    {
        // The type information is built from the same type passed to the base constructor, so both
        // describe one data type.
        Initialize(new SerializationTypeInfo(type));
    }
}
