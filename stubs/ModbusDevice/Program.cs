// The device stand-in as a program: dotnet run --project stubs/ModbusDevice -- [port] (0 for a free one).
using UniDataIntegrationHub.Stubs;

using var device = new ModbusDevice(args.Length > 0 ? int.Parse(args[0]) : 0);
Console.WriteLine($"Modbus device stand-in listening on 127.0.0.1:{device.Port}");
await Task.Delay(Timeout.Infinite);
