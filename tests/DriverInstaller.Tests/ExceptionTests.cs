/*
 * Round-trips the coded exceptions through BinaryFormatter to check that their error codes and
 * messages survive, and checks the order of the parts in a ContextualException message.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

public class ExceptionTests
{
    /// <summary>
    /// The stream is rewound to 0 between the two steps; without that, Deserialize would start
    /// reading at the end of the written data.
    /// </summary>
    static T RoundTrip<T>(T exception)
    {
        var stream = new MemoryStream();
        new BinaryFormatter().Serialize(stream, exception);
        stream.Position = 0;
        return (T)new BinaryFormatter().Deserialize(stream);
    }

    [Fact]
    public void CodedExceptionsCarryTheirCodeAcrossSerialization()
    {
        CodedExceptionBase[] exceptions = { new BadQuerySyntaxException("a"), new InvalidHandleException("b"), new InstallCanceledException("c") };
        // The codes match the exceptions by index: 1615 for BadQuerySyntaxException, 6 for
        // InvalidHandleException and 1602 for InstallCanceledException.
        int[] codes = { 1615, 6, 1602 };
        for (int i = 0; i < exceptions.Length; i++)
        {
            Assert.Equal(codes[i], exceptions[i].GetErrorCode());
            CodedExceptionBase copy = RoundTrip(exceptions[i]);
            Assert.Equal(codes[i], copy.GetErrorCode());
            Assert.Equal(exceptions[i].Message, copy.Message);
        }
    }

    [Fact]
    public void ContextualExceptionShowsContextDetailThenInnerMessage()
    {
        string message = new ContextualException("CTX", "DETAIL", new Exception("INNER")).Message;
        int context = message.IndexOf("CTX"), detail = message.IndexOf("DETAIL"), inner = message.IndexOf("INNER");
        // Only the order of the three parts is checked, not the text between them; the message is
        // passed so that a failure shows it.
        Assert.True(context >= 0 && context < detail && detail < inner, message);
    }
}
