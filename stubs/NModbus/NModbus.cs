// Stand-in for the NModbus package, which the package registry here does not serve.
// A small Modbus TCP master, written from the hub's callers: only the members they use.
using System.Net.Sockets;

namespace NModbus;

public interface IModbusFactory
{
}

public class ModbusFactory : IModbusFactory
{
}

public static class ModbusFactoryExtensions
{
    public static IModbusMaster CreateMaster(this IModbusFactory factory, TcpClient client) => new ModbusTcpMaster(new ModbusTcpTransport(client));
}

public interface IModbusTransport
{
    int ReadTimeout { get; set; }

    int WriteTimeout { get; set; }
}

public interface IModbusMaster
{
    IModbusTransport Transport { get; }

    bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints);

    ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);

    void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value);

    void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value);
}

internal class ModbusTcpTransport : IModbusTransport
{
    private readonly TcpClient client;
    private ushort transactionId;

    internal ModbusTcpTransport(TcpClient client)
    {
        this.client = client;
    }

    /// <summary>Milliseconds; 0, as the socket takes it, waits without end.</summary>
    public int ReadTimeout { get; set; }

    /// <summary>Milliseconds; 0, as the socket takes it, waits without end.</summary>
    public int WriteTimeout { get; set; }

    /// <summary>
    /// Sends one PDU behind an MBAP header and gives back the reply's PDU; one request at a time.
    /// </summary>
    internal byte[] Request(byte slaveAddress, byte[] pdu)
    {
        lock (client)
        {
            client.ReceiveTimeout = ReadTimeout;
            client.SendTimeout = WriteTimeout;
            var stream = client.GetStream();
            transactionId++;
            var length = pdu.Length + 1;
            stream.Write([(byte)(transactionId >> 8), (byte)transactionId, 0, 0, (byte)(length >> 8), (byte)length, slaveAddress, .. pdu]);
            var header = new byte[7];
            stream.ReadExactly(header);
            var reply = new byte[(header[4] << 8 | header[5]) - 1];
            stream.ReadExactly(reply);
            // An exception reply throws IOException in this stub, where NModbus throws its
            // SlaveException.
            if ((reply[0] & 0x80) != 0)
                throw new IOException($"Modbus exception {reply[1]} for function code {pdu[0]}");
            return reply;
        }
    }
}

internal class ModbusTcpMaster : IModbusMaster
{
    private readonly ModbusTcpTransport transport;

    internal ModbusTcpMaster(ModbusTcpTransport transport)
    {
        this.transport = transport;
    }

    public IModbusTransport Transport => transport;

    /// <summary>
    /// This stub does not check numberOfPoints, where NModbus throws ArgumentException for 0 or for
    /// more than 2000 coils or 125 registers before sending anything.
    /// </summary>
    public bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
    {
        var reply = transport.Request(slaveAddress, Pdu(1, startAddress, numberOfPoints));
        return Enumerable.Range(0, numberOfPoints).Select(i => (reply[2 + i / 8] & 1 << i % 8) != 0).ToArray();
    }

    public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
    {
        var reply = transport.Request(slaveAddress, Pdu(3, startAddress, numberOfPoints));
        return Enumerable.Range(0, numberOfPoints).Select(i => (ushort)(reply[2 + 2 * i] << 8 | reply[3 + 2 * i])).ToArray();
    }

    public void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value) => transport.Request(slaveAddress, Pdu(5, coilAddress, value ? 0xFF00 : 0));

    public void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value) => transport.Request(slaveAddress, Pdu(6, registerAddress, value));

    private static byte[] Pdu(byte functionCode, ushort address, int value) => [functionCode, (byte)(address >> 8), (byte)address, (byte)(value >> 8), (byte)value];
}
