/*
 * Checks ModbusConvert in both directions with a ScaleFactor of 10: a coil, a scaled register and
 * a two-register float to values, and numbers back to one register.
 */
using UniDataIntegrationHub.Conversion;
using UniDataIntegrationHub.Shared.DataIO;

namespace UniDataIntegrationHub.Tests;

public class ModbusConvertTests
{
    [Fact]
    public void Converts_coils_and_registers_to_values_and_values_back_to_registers()
    {
        var convert = new ModbusConvert();
        var entry = new DataEntry { ScaleFactor = 10 };
        var bytes = BitConverter.GetBytes(1.5f);

        Assert.True(convert.TryToValue(new[] { true }, out var coil, entry));
        Assert.Equal(true, coil);
        Assert.True(convert.TryToValue(new ushort[] { 1234 }, out var scaled, entry));
        // The expectation is 1234 / 10 = 123.4.
        Assert.Equal(123.4, scaled);
        // The four bytes of 1.5f are split into two registers, low word first, and must read back
        // as the float.
        Assert.True(convert.TryToValue(new[] { BitConverter.ToUInt16(bytes, 0), BitConverter.ToUInt16(bytes, 2) }, out var single, entry));
        Assert.Equal(1.5f, single);
        Assert.True(convert.TryFromValue(out var register, 12.3, entry));
        // 12.3 × 10 is expected to give register 123.
        Assert.Equal((ushort)123, register);
        Assert.False(convert.TryFromValue(out _, "no number", entry));
        // Negative input is rejected, and 7000.0 × 10 = 70000 is above ushort's 65535; -5 is
        // rejected without an entry too.
        Assert.False(convert.TryFromValue(out _, -5, entry));
        Assert.False(convert.TryFromValue(out _, 7000.0, entry));
        Assert.False(convert.TryFromValue(out _, -5));
    }
}
