/*
 * Checks the success flag of JObjectConverterHelp.Convert, and MethodHelp's lookup of methods by
 * name, with a Stream extension defined here.
 */
using UniDataIntegrationHub.ReflexHelp;

namespace UniDataIntegrationHub.Tests;

public static class StreamExtensions
{
    /// <summary>
    /// Ignores label and returns the length, so a three-byte MemoryStream yields 3L.
    /// </summary>
    public static long Size(this Stream stream, string label) => stream.Length;
}

public class ReflexHelpTests
{
    [Fact]
    public void A_conversion_succeeds_only_for_the_target_type_or_a_JSON_object()
    {
        Assert.Equal(7, JObjectConverterHelp.Instance.Convert<int>(7, out var converted));
        Assert.True(converted);
        // A string is not parsed into an int: the result is default 0 with the flag false.
        Assert.Equal(0, JObjectConverterHelp.Instance.Convert<int>("7", out converted));
        Assert.False(converted);
    }

    [Fact]
    public void Methods_are_found_for_base_class_parameters_and_null_arguments()
    {
        // The MemoryStream argument must match the Stream parameter.
        Assert.Equal(3L, MethodHelp.Instance.InvokeStaticExtensionClass(typeof(StreamExtensions), [new MemoryStream(new byte[3]), "label"], "Size"));
        // A null in the label slot is still expected to select Size.
        Assert.Equal(3L, MethodHelp.Instance.InvokeStaticExtensionClass(typeof(StreamExtensions), [new MemoryStream(new byte[3]), null], "Size"));
        // Contains called with a null argument is expected to yield null.
        Assert.Null(MethodHelp.Instance.Invoke("text", [null], "Contains"));
    }
}
