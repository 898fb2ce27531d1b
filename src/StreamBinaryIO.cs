#region

using System;
using System.Text;
using System.IO;

#endregion

/// <summary>
/// Provides binary read and write services for primitive data types.
/// </summary>
public static class StreamBinaryIO
{
    /// <summary>
    /// Encodes a string with the specified encoding and writes it to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="value">The string to be encoded.</param>
    /// <param name="encoding">The specified encoding.</param>
    public static void WriteString(Stream stream, string value, Encoding encoding)
    {
        // A null value makes GetBytes throw, so a null string cannot be written; an empty string
        // is stored as a zero length prefix with no bytes after it.
        var bytes = encoding.GetBytes(value);
        // Strings are length-prefixed so ReadString knows where the text ends; the prefix counts
        // bytes, not characters, so "é" in UTF-8 is stored as length 2.
        WriteByteArray(stream, bytes);
    }
    /// <summary>
    /// Encodes a Byte data type and writes it to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="value">The Byte data type.</param>
    public static void WriteByte(Stream stream, Byte value)
    {
        stream.WriteByte(value);
    }
    /// <summary>
    /// Encodes a Guid data type and writes it to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="value">The Guid data type.</param>
    public static void WriteGuid(Stream stream, Guid value)
    {
        // A Guid always yields 16 bytes, yet it is still written with a length prefix, so each
        // Guid takes 20 bytes and ReadGuid must read it through ReadByteArray.
        var bytes = value.ToByteArray();
        WriteByteArray(stream, bytes);
    }
    /// <summary>
    /// Encodes a Decimal data type and writes it to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="value">The Decimal data type.</param>
    public static void WriteDecimal(Stream stream, Decimal value)
    {
        // GetBits returns four Int32 values: the three low, middle and high parts of the 96-bit
        // integer, then the flags word holding scale and sign. They must be read back in this same
        // order.
        var bits = Decimal.GetBits(value);
        WriteInt32(stream, bits[0]);
        WriteInt32(stream, bits[1]);
        WriteInt32(stream, bits[2]);
        WriteInt32(stream, bits[3]);
    }
    /// <summary>
    /// Encodes a DateTime data type and writes it to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="value">The DateTime data type.</param>
    public static void WriteDateTime(Stream stream, DateTime value)
    {
        // The date is stored as an OLE Automation date, a Double counting days since 30 December
        // 1899, so DateTime.Kind is not kept and precision is limited to about a millisecond; noon
        // on 1 January 1900 becomes 2.5.
        WriteDouble(stream, value.ToOADate());
    }
    /// <summary>
    /// Encodes a Int16 data type and writes it to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="value">The Int16 data type.</param>
    public static void WriteInt16(Stream stream, Int16 value)
    {
        // BitConverter uses the byte order of the machine, so the layout is portable only between
        // machines of the same endianness.
        WriteRaw(stream, BitConverter.GetBytes(value));
    }
    /// <summary>
    /// Encodes a Int32 data type and writes it to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="value">The Int32 data type.</param>
    public static void WriteInt32(Stream stream, Int32 value)
    {
        WriteRaw(stream, BitConverter.GetBytes(value));
    }
    /// <summary>
    /// Encodes a Int64 data type and writes it to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="value">The Int64 data type.</param>
    public static void WriteInt64(Stream stream, Int64 value)
    {
        WriteRaw(stream, BitConverter.GetBytes(value));
    }
    /// <summary>
    /// Encodes a Single data type and writes it to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="value">The Single data type.</param>
    public static void WriteSingle(Stream stream, Single value)
    {
        WriteRaw(stream, BitConverter.GetBytes(value));
    }
    /// <summary>
    /// Encodes a Double data type and writes it to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="value">The Double data type.</param>
    public static void WriteDouble(Stream stream, Double value)
    {
        WriteRaw(stream, BitConverter.GetBytes(value));
    }
    /// <summary>
    /// Encodes a Char data type and writes it to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="value">The Char data type.</param>
    public static void WriteChar(Stream stream, Char value)
    {
        // A Char is written as its two-byte UTF-16 code unit, not through any text encoding.
        WriteRaw(stream, BitConverter.GetBytes(value));
    }
    /// <summary>
    /// Encodes a Boolean data type and writes it to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="value">The Boolean data type.</param>
    public static void WriteBoolean(Stream stream, Boolean value)
    {
        // BitConverter writes a Boolean as a single byte, 1 for true and 0 for false.
        WriteRaw(stream, BitConverter.GetBytes(value));
    }
    /// <summary>
    /// Encodes a UInt16 data type and writes it to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="value">The UInt16 data type.</param>
    [CLSCompliant(false)]
    public static void WriteUInt16(Stream stream, UInt16 value)
    {
        WriteRaw(stream, BitConverter.GetBytes(value));
    }
    /// <summary>
    /// Encodes a UInt32 data type and writes it to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="value">The UInt32 data type.</param>
    [CLSCompliant(false)]
    public static void WriteUInt32(Stream stream, UInt32 value)
    {
        WriteRaw(stream, BitConverter.GetBytes(value));
    }
    /// <summary>
    /// Encodes a UInt64 data type and writes it to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="value">The UInt64 data type.</param>
    [CLSCompliant(false)]
    public static void WriteUInt64(Stream stream, UInt64 value)
    {
        WriteRaw(stream, BitConverter.GetBytes(value));
    }
    /// <summary>
    /// Encodes a Byte[] data type and writes it to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="value">The Byte[] data type.</param>
    public static void WriteByteArray(Stream stream, Byte[] value)
    {
        // Every byte block is prefixed by its length as a four-byte Int32; a null array throws
        // here before anything is written.
        WriteInt32(stream, value.Length);
        WriteRaw(stream, value);
    }
    /// <summary>
    /// Encodes a value of the specified type and writes it to the specified stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="type">The Type data type.</param>
    /// <param name="value">The value to be encoded.</param>
    public static void WriteValue(Stream stream, Type type, Object value)
    {
        // The set of types handled here must match ReadValue exactly, and strings are always UTF-8
        // on this path, so a reader has to use UTF-8 as well.
        if (type == typeof(String))
            WriteString(stream, (String)value,System.Text.Encoding.UTF8);
        else if (type == typeof(Int16))
            WriteInt16(stream, (Int16)value);
        else if (type == typeof(Int32))
            WriteInt32(stream, (Int32)value);
        else if (type == typeof(Int64))
            WriteInt64(stream, (Int64)value);
        else if (type == typeof(Single))
            WriteSingle(stream, (Single)value);
        else if (type == typeof(Double))
            WriteDouble(stream, (Double)value);
        else if (type == typeof(Boolean))
            WriteBoolean(stream, (Boolean)value);
        else if (type == typeof(Decimal))
            WriteDecimal(stream, (Decimal)value);
        else if (type == typeof(Char))
            WriteChar(stream, (Char)value);
        else if (type == typeof(Byte))
            WriteByte(stream, (Byte)value);
        else if (type == typeof(Byte[]))
            WriteByteArray(stream, (Byte[])value);
        else if (type == typeof(DateTime))
            WriteDateTime(stream, (DateTime)value);
        else if (type == typeof(Guid))
            WriteGuid(stream, (Guid)value);
        else
            throw new UnregisteredTypeException(type);
    }
    /// <summary>
    /// Writes a specified bytes array to the specified Stream.
    /// </summary>
    /// <param name="stream">The destination stream.</param>
    /// <param name="bytes">The specified bytes array</param>
    public static void WriteRaw(Stream stream, Byte[] bytes)
    {
        // Stream.Write with a zero-length array writes nothing, so empty blocks leave only their
        // length prefix.
        stream.Write(bytes, 0, bytes.Length);
    }
    /// <summary>
    /// Decodes a byte array of data from the specified stream to Guid data type.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>Guid data type</returns>
    public static Guid ReadGuid(Stream stream)
    {
        var bytes = ReadByteArray(stream);
        // The Guid constructor throws unless the block is exactly 16 bytes long.
        return new Guid(bytes);
    }
    /// <summary>
    /// Reads a byte array of data from the specified stream and decodes it to Decimal data type.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>Decimal data type</returns>
    public static Decimal ReadDecimal(Stream stream)
    {
        var bits1 = ReadInt32(stream);
        var bits2 = ReadInt32(stream);
        var bits3 = ReadInt32(stream);
        var bits4 = ReadInt32(stream);
        // The Decimal constructor throws ArgumentException when the flags word has bits outside
        // the sign and a scale of 0 to 28.
        return new Decimal(new[] { bits1, bits2, bits3, bits4 });
    }
    /// <summary>
    /// Reads a byte array of data from the specified stream and decodes it to DateTime data type.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>DateTime data type</returns>
    public static DateTime ReadDateTime(Stream stream)
    {
        var oaDate = ReadDouble(stream);
        // FromOADate throws ArgumentException for values outside the valid OLE Automation date
        // range.
        return DateTime.FromOADate(oaDate);
    }
    /// <summary>
    /// Reads a byte array of data from the specified stream and decodes it to Single data type.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>Single data type</returns>
    public static Single ReadSingle(Stream stream)
    {
        // The buffer is sized by encoding a zero of the same type, so it is always exactly as long
        // as the value being read.
        var bytes = BitConverter.GetBytes((Single)0);
        ReadExactly(stream, bytes);
        return BitConverter.ToSingle(bytes, 0);
    }
    /// <summary>
    /// Reads a byte array of data from the specified stream and decodes it to Double data type.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>Double data type</returns>
    public static Double ReadDouble(Stream stream)
    {
        var bytes = BitConverter.GetBytes((Double)0);
        ReadExactly(stream, bytes);
        return BitConverter.ToDouble(bytes, 0);
    }
    /// <summary>
    /// Reads a byte array of data from the specified stream and decodes it to Int16 data type.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>Int16 data type</returns>
    public static Int16 ReadInt16(Stream stream)
    {
        var bytes = BitConverter.GetBytes((Int16)0);
        ReadExactly(stream, bytes);
        return BitConverter.ToInt16(bytes, 0);
    }
    /// <summary>
    /// Reads a byte array of data from the specified stream and decodes it to Int32 data type.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>Int32 data type</returns>
    public static Int32 ReadInt32(Stream stream)
    {
        var bytes = BitConverter.GetBytes(0);
        ReadExactly(stream, bytes);
        return BitConverter.ToInt32(bytes, 0);
    }
    /// <summary>
    /// Reads a byte array of data from the specified stream and decodes it to Int64 data type.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>Int64 data type</returns>
    public static Int64 ReadInt64(Stream stream)
    {
        var bytes = BitConverter.GetBytes((Int64)0);
        ReadExactly(stream, bytes);
        return BitConverter.ToInt64(bytes, 0);
    }
    /// <summary>
    /// Reads a byte array of data from the specified stream and decodes it to UInt16 data type.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>UInt16 data type</returns>
    [CLSCompliant(false)]
    public static UInt16 ReadUInt16(Stream stream)
    {
        var bytes = BitConverter.GetBytes((UInt16)0);
        ReadExactly(stream, bytes);
        return BitConverter.ToUInt16(bytes, 0);
    }
    /// <summary>
    /// Reads a byte array of data from the specified stream and decodes it to UInt32 data type.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>UInt32 data type</returns>
    [CLSCompliant(false)]
    public static UInt32 ReadUInt32(Stream stream)
    {
        var bytes = BitConverter.GetBytes((UInt32)0);
        ReadExactly(stream, bytes);
        return BitConverter.ToUInt32(bytes, 0);
    }
    /// <summary>
    /// Reads a byte array of data from the specified stream and decodes it to UInt64 data type.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>UInt64 data type</returns>
    [CLSCompliant(false)]
    public static UInt64 ReadUInt64(Stream stream)
    {
        var bytes = BitConverter.GetBytes((UInt64)0);
        ReadExactly(stream, bytes);
        return BitConverter.ToUInt64(bytes, 0);
    }
    /// <summary>
    /// Reads a byte of data from the specified stream and decodes it to Byte data type.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>Byte data type</returns>
    public static Byte ReadByte(Stream stream)
    {
        // Stream.ReadByte returns -1 at end of stream instead of throwing, so the end is checked
        // here.
        var value = stream.ReadByte();
        if (value == -1) throw new EndOfStreamException();
        return ((Byte)value);
    }
    /// <summary>
    /// Reads a byte array of data from the specified stream and decodes it to Char data type.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>Char data type</returns>
    public static Char ReadChar(Stream stream)
    {
        var bytes = BitConverter.GetBytes('\0');
        ReadExactly(stream, bytes);
        return BitConverter.ToChar(bytes, 0);
    }
    /// <summary>
    /// Reads a byte array of data from the specified stream and decodes it to Boolean data type.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>Boolean data type</returns>
    public static Boolean ReadBoolean(Stream stream)
    {
        var bytes = BitConverter.GetBytes(false);
        ReadExactly(stream, bytes);
        // Any nonzero byte reads back as true.
        return BitConverter.ToBoolean(bytes, 0);
    }
    /// <summary>
    /// Reads a byte array of data from the specified stream and decodes it to String data type.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <param name="encoding">The encoding to be used.</param>
    /// <returns>String data type</returns>
    public static String ReadString(Stream stream, Encoding encoding)
    {
        var bytes = ReadByteArray(stream);
        return encoding.GetString(bytes);
    }
    /// <summary>
    /// Reads a byte array of data from the specified stream and decodes it to Byte[] data type.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <returns>Byte[] data type</returns>
    public static Byte[] ReadByteArray(Stream stream)
    {
        var size = ReadInt32(stream);
        // A negative length can come only from corrupt data, so it is rejected before an array is
        // allocated.
        if (size < 0)
            throw new InvalidDataException();
        // On seekable streams a length longer than the remaining data is rejected before
        // allocation, so a corrupt prefix such as 2,000,000,000 cannot force a huge array.
        // Non-seekable streams get no such check.
        if (stream.CanSeek && size > stream.Length - stream.Position)
            throw new EndOfStreamException();
        var result = new Byte[size];
        ReadExactly(stream, result);
        return result;
    }
    /// <summary>
    /// Reads a byte array of data from the specified stream and decodes it to the specified type.
    /// The type should be one of the primitive data types.
    /// </summary>
    /// <param name="stream">The source stream.</param>
    /// <param name="type">The specified data type.</param>
    /// <returns>Object of the specified data type</returns>
    public static object ReadValue(Stream stream, Type type)
    {
        // Order of the checks does not matter, since each type matches only one branch; the list
        // must stay in step with WriteValue.
        if (type == typeof(String))
            return ReadString(stream, System.Text.Encoding.UTF8);
        if (type == typeof(Char))
            return ReadChar(stream);
        if (type == typeof(Boolean))
            return ReadBoolean(stream);
        if (type == typeof(Decimal))
            return ReadDecimal(stream);
        if (type == typeof(Int16))
            return ReadInt16(stream);
        if (type == typeof(Int32))
            return ReadInt32(stream);
        if (type == typeof(Int64))
            return ReadInt64(stream);
        if (type == typeof(Single))
            return ReadSingle(stream);
        if (type == typeof(Double))
            return ReadDouble(stream);
        if (type == typeof(Byte))
            return ReadByte(stream);
        if (type == typeof(Byte[]))
            return ReadByteArray(stream);
        if (type == typeof(DateTime))
            return ReadDateTime(stream);
        if (type == typeof(Guid))
            return ReadGuid(stream);
        throw new UnregisteredTypeException(type);
    }
    /// <summary>
    /// Reads a specified byte array from the specified Stream.
    /// </summary>
    /// <param name="stream">The source Stream.</param>
    /// <param name="bytes">The specified byte array.</param>
    public static void ReadExactly(Stream stream, Byte[] bytes)
    {
        // A single Read call may return fewer bytes than asked even before the end of stream, so
        // it reads again until the array is full; only a Read that returns 0 is end of stream.
        int offset = 0;
        while (offset < bytes.Length)
        {
            int read = stream.Read(bytes, offset, bytes.Length - offset);
            if (read == 0)
                throw new EndOfStreamException();
            offset += read;
        }
    }
}
