/*
 * Tests that StreamBinaryIO can write values to a stream and read them back. Values are written
 * one after another and then read back in the same order with the same types, so each read begins
 * where the previous value ended. The tests also check that a Read returning fewer bytes than
 * asked for is retried, that input ending too soon throws the global-namespace
 * EndOfStreamException, that a negative length prefix is rejected, and that a type the code does
 * not handle fails on both write and read.
 */
using System;
using System.IO;
using Xunit;

public class StreamBinaryIOTests
{
    [Fact]
    public void EveryHandledTypeReadsBackEqual()
    {
        // Each handled type appears once. The leap-day DateTime carries a time of day and the
        // decimal has seven fractional digits, so both must come back exactly. Guid.NewGuid gives
        // a different value on each run.
        object[] values =
        {
            "héllo", (short)-2, 123456, long.MaxValue, 1.5f, -2.25, true, 79.0000001m, 'ß', (byte)200,
            new byte[] { 1, 2, 3 }, new DateTime(2020, 2, 29, 13, 14, 15), Guid.NewGuid()
        };
        var stream = new MemoryStream();
        // The runtime type of each value chooses its encoding, and ReadValue later gets the same
        // types in the same order.
        foreach (object value in values)
            StreamBinaryIO.WriteValue(stream, value.GetType(), value);
        stream.Position = 0;
        foreach (object value in values)
            Assert.Equal(value, StreamBinaryIO.ReadValue(stream, value.GetType()));
        // Position equal to Length shows that the reads used every written byte and no more.
        Assert.Equal(stream.Length, stream.Position);
    }

    /// <summary>
    /// Hands out at most one byte a Read, as a pipe or a network stream may.
    /// </summary>
    class TricklingStream : MemoryStream
    {
        public TricklingStream(byte[] bytes) : base(bytes) { }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Each call hands back at most one byte, so every value takes several Read calls.
            return base.Read(buffer, offset, Math.Min(count, 1));
        }
    }

    [Fact]
    public void ShortReadsAreReadAgainUntilTheValueIsWhole()
    {
        var written = new MemoryStream();
        StreamBinaryIO.WriteValue(written, typeof(long), long.MaxValue);
        StreamBinaryIO.WriteValue(written, typeof(string), "héllo");
        // The long and the string share one buffer, so the string's read must start exactly where
        // the long's ended.
        var stream = new TricklingStream(written.ToArray());
        Assert.Equal(long.MaxValue, StreamBinaryIO.ReadValue(stream, typeof(long)));
        Assert.Equal("héllo", StreamBinaryIO.ReadValue(stream, typeof(string)));
    }

    [Fact]
    public void ReadingPastTheEndThrowsTheProjectsEndOfStream()
    {
        // Three bytes are too few for an int, and an empty stream has no byte to give. Both cases
        // must throw the global-namespace type, not System.IO's EndOfStreamException.
        Assert.Throws<global::EndOfStreamException>(() => StreamBinaryIO.ReadValue(new MemoryStream(new byte[3]), typeof(int)));
        Assert.Throws<global::EndOfStreamException>(() => StreamBinaryIO.ReadValue(new MemoryStream(), typeof(byte)));
    }

    [Fact]
    public void BadLengthPrefixesAreRejected()
    {
        var negative = new MemoryStream();
        StreamBinaryIO.WriteInt32(negative, -1);
        negative.Position = 0;
        Assert.Throws<InvalidDataException>(() => StreamBinaryIO.ReadByteArray(negative));

        var tooLong = new MemoryStream();
        // The prefix claims 2,000,000,000 bytes but only one follows, so the read runs out of
        // data.
        StreamBinaryIO.WriteInt32(tooLong, 2000000000);
        tooLong.WriteByte(1);
        tooLong.Position = 0;
        Assert.Throws<global::EndOfStreamException>(() => StreamBinaryIO.ReadString(tooLong, System.Text.Encoding.UTF8));
    }

    [Fact]
    public void UnsupportedTypeThrowsOnWriteAndRead()
    {
        // ushort is not a handled type.
        Assert.Throws<UnregisteredTypeException>(() => StreamBinaryIO.WriteValue(new MemoryStream(), typeof(ushort), (ushort)1));
        Assert.Throws<UnregisteredTypeException>(() => StreamBinaryIO.ReadValue(new MemoryStream(new byte[8]), typeof(ushort)));
    }
}
