// Stand-in for a Modbus TCP device, since none is here: coils and holding registers in memory, all 0 at start,
// answering function codes 1, 3, 5 and 6 on 127.0.0.1, with an exception reply for an address out of range.
// Each connection is served on a thread of its own, so that it answers whatever the thread pool of its host is doing.
using System.Net;
using System.Net.Sockets;

namespace UniDataIntegrationHub.Stubs;

public class ModbusDevice : IDisposable
{
    private readonly TcpListener listener;

    public ModbusDevice(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public bool[] Coils { get; } = new bool[1000];

    public ushort[] Registers { get; } = new ushort[1000];

    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    private void Accept()
    {
        while (true)
        {
            TcpClient client;
            try { client = listener.AcceptTcpClient(); }
            catch (Exception e) when (e is SocketException or InvalidOperationException) { return; }
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    private void Serve(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var header = new byte[7];
            try
            {
                while (true)
                {
                    stream.ReadExactly(header);
                    var pdu = new byte[(header[4] << 8 | header[5]) - 1];
                    stream.ReadExactly(pdu);
                    var reply = Answer(pdu);
                    var length = reply.Length + 1;
                    stream.Write([header[0], header[1], 0, 0, (byte)(length >> 8), (byte)length, header[6], .. reply]);
                }
            }
            catch (IOException) { }
        }
    }

    private byte[] Answer(byte[] pdu)
    {
        int functionCode = pdu[0], address = pdu[1] << 8 | pdu[2], value = pdu[3] << 8 | pdu[4];
        lock (Registers)
        {
            switch (functionCode)
            {
                // A quantity of 0 is accepted here, and so are quantities above the
                // specification's limits of 2000 coils and 125 registers, which it answers with
                // exception code 3.
                case 1 when address + value <= Coils.Length:
                    var coils = new byte[(value + 7) / 8];
                    for (var i = 0; i < value; i++)
                        if (Coils[address + i]) coils[i / 8] |= (byte)(1 << i % 8);
                    return [1, (byte)coils.Length, .. coils];
                case 3 when address + value <= Registers.Length:
                    var registers = Registers.Skip(address).Take(value).SelectMany(x => new[] { (byte)(x >> 8), (byte)x });
                    return [3, (byte)(value * 2), .. registers];
                // Any value other than 0xFF00 turns the coil off here, where the Modbus
                // specification answers values other than 0x0000 and 0xFF00 with exception code 3.
                case 5 when address < Coils.Length:
                    Coils[address] = value == 0xFF00;
                    return pdu;
                case 6 when address < Registers.Length:
                    Registers[address] = (ushort)value;
                    return pdu;
                case 1 or 3 or 5 or 6:
                    return [(byte)(functionCode | 0x80), 2];
                default:
                    return [(byte)(functionCode | 0x80), 1];
            }
        }
    }

    public void Dispose() => listener.Stop();
}
