using Newtonsoft.Json.Linq;
using NModbus;
using UniDataIntegrationHub.DataIO;
using UniDataIntegrationHub.Host;
using UniDataIntegrationHub.Shared.DataAggregator;
using UniDataIntegrationHub.Shared.DataIO;
using UniDataIntegrationHub.Shared.Factory;
using UniDataIntegrationHub.Stubs;
using UniLib.DataDef;

namespace UniDataIntegrationHub.Tests;

/// <summary>
/// The hub as Hub.Build makes it from the shipped hub.json, pointed at the device stand-in on a free port.
/// </summary>
public class HubTests : IDisposable
{
    /// <summary>
    /// Port 0 lets the device take a free port. xUnit builds a new instance per test, so each test
    /// gets a fresh device and freshly loaded config to mutate.
    /// </summary>
    readonly ModbusDevice device = new(0);
    readonly HubCfg cfg = Hub.Load(Path.Combine(AppContext.BaseDirectory, "hub.json"));

    public HubTests()
    {
        Entity("Connection")["Cfg"]["UsrCfg"]["Port"] = device.Port;
    }

    public void Dispose() => device.Dispose();

    /// <summary>
    /// Assumes the named factory exists once and that its first item's entity is a JObject.
    /// </summary>
    JObject Entity(string factoryName) => (JObject)cfg.FactoryCfg.FactoryInfos.Single(x => x.FactoryName == factoryName).FactoryItems[0].FactoryItemEntity;

    /// <summary>
    /// Read mode writes only when a value is set, so no value is given. The other modes write 70 on
    /// their own, which reads back as 70 / ScaleFactor 10 = 7.
    /// </summary>
    static DataEntry Register(string name, int address, DataUpdateMode mode = DataUpdateMode.Read) => new()
    {
        Name = name,
        DataIOName = "io",
        DataUpdateMode = mode,
        Interval = 3600,
        ScaleFactor = 10,
        Read = new MethodParameters { MethodName = "ReadHoldingRegisters", Parameters = [1, address, 1] },
        Write = new MethodParameters { MethodName = "WriteSingleRegister", Parameters = mode == DataUpdateMode.Read ? [1, address] : [1, address, 70] },
    };

    /// <summary>
    /// Replaces the shipped data entries with only the given ones.
    /// </summary>
    Task<Hub> Build(params DataEntry[] entries)
    {
        cfg.DataEntries = entries.ToList();
        return Hub.Build(cfg);
    }

    /// <summary>
    /// Polls every 10 ms and fails the test after 5 seconds.
    /// </summary>
    static void WaitUntil(Func<bool> condition)
    {
        var until = DateTime.Now.AddSeconds(5);
        while (!condition())
        {
            Assert.True(DateTime.Now < until, "timed out");
            Thread.Sleep(10);
        }
    }

    [Fact]
    public async Task Shipped_config_polls_and_writes_the_device_past_unknown_and_inactive_factory_items()
    {
        // Bytes 0-1 of the float go to register 10 and bytes 2-3 to register 11.
        var bytes = BitConverter.GetBytes(1.5f);
        device.Registers[10] = BitConverter.ToUInt16(bytes, 0);
        device.Registers[11] = BitConverter.ToUInt16(bytes, 2);
        device.Coils[0] = true;
        // An unknown item first, an inactive one last and an unknown factory first must all be
        // skipped; Single below shows only one connection was built.
        cfg.FactoryCfg.FactoryInfos[0].FactoryItems.Insert(0, new FactoryItem { FactoryItemName = "Nothing" });
        cfg.FactoryCfg.FactoryInfos[0].FactoryItems.Add(new FactoryItem { FactoryItemName = "Tcp", IsActive = false });
        cfg.FactoryCfg.FactoryInfos.Insert(0, new FactoryInfo { FactoryName = "Nothing", FactoryItems = [new FactoryItem { FactoryItemName = "Tcp" }] });

        var hub = await Hub.Build(cfg);
        var points = hub.DataPool.DataPoints.ToDictionary(x => x.Name);

        Assert.Single(hub.Connections);
        WaitUntil(() => Equals(points["temperature"].Value, 123.4) && points["running"].Value != null && points["flow"].Value != null);
        Assert.Equal(true, points["running"].Value);
        Assert.Equal(1.5f, points["flow"].Value);
        Assert.Equal(123.4, hub.DataPointAggregator.AggregatedDataPoints.Single().GetValue());
        // Clearing register 0 and waiting for 1234 shows the shipped config writes a value back
        // there.
        device.Registers[0] = 0;
        WaitUntil(() => device.Registers[0] == 1234);
    }

    [Theory]
    [InlineData(true, false, 500)]
    [InlineData(false, false, 0)]
    [InlineData(true, true, 0)]
    public async Task Setting_a_value_writes_it_times_ScaleFactor_unless_the_data_IO_forbids(bool allowWrite, bool readOnly, int expected)
    {
        // Only AllowWrite true with ReadOnly false writes: 50 × ScaleFactor 10 = 500. Otherwise
        // the register stays 0.
        Entity("DataIO")["AllowWrite"] = allowWrite;
        Entity("DataIO")["ReadOnly"] = readOnly;
        var hub = await Build(Register("a", 3));

        hub.DataPool.DataPoints.Single().Value = 50;

        // Checked right after the set, so the write must finish inside the setter.
        Assert.Equal(expected, device.Registers[3]);
    }

    [Theory]
    [InlineData(DataUpdateMode.WriteThenRead, 7.0)]
    [InlineData(DataUpdateMode.ReadThenWrite, 0.0)]
    public async Task Read_and_write_modes_do_both_in_their_order(DataUpdateMode mode, double firstRead)
    {
        var point = (await Build(Register("a", 0, mode))).DataPool.DataPoints.Single();

        WaitUntil(() => device.Registers[0] == 70 && point.RawValue != null);
        Assert.Equal(firstRead, point.Value);
    }

    [Theory]
    [InlineData(SendStrategy.Broadcast, 50, 50)]
    [InlineData(SendStrategy.ExactMatch, 0, 50)]
    [InlineData(SendStrategy.UseDefault, 0, 90)]
    [InlineData(SendStrategy.None, 0, 0)]
    public async Task A_module_value_is_sent_by_each_entrys_strategy(SendStrategy strategy, int first, int second)
    {
        // Registers hold the sent value times ScaleFactor 10: the param 5 gives 50, and Defvalue 9
        // gives 90.
        cfg.ModuleDataEntries[0].ModuleDataPointEntries =
        [
            new ModuleDataPointEntry { Name = "other", DataPointName = "a" },
            new ModuleDataPointEntry { Name = "speed", DataPointName = "b", Defvalue = 9, SendStrategy = strategy },
        ];
        var hub = await Build(Register("a", 0), Register("b", 1));

        Assert.True(hub.DataPointAggregator.AggregatedDataPoints.Single().SetValue(new MtdValue { Name = "pump", Params = [new MtdParam { Name = "speed", Value = 5 }] }));

        Assert.Equal(first, device.Registers[0]);
        Assert.Equal(second, device.Registers[1]);
    }

    [Fact]
    public async Task A_module_takes_only_an_MtdValue_of_its_name_and_with_SkipOnZero_a_time()
    {
        cfg.ModuleDataEntries[0].SkipOnZero = true;
        var module = (await Hub.Build(cfg)).DataPointAggregator.AggregatedDataPoints.Single();

        // A plain string is refused. With SkipOnZero, Time 0 is invalid, as is another module's
        // name.
        Assert.False(module.SetValue("pump"));
        Assert.True(module.IsValid(new MtdValue { Name = "pump", Time = 1 }));
        Assert.False(module.IsValid(new MtdValue { Name = "fan", Time = 1 }));
        Assert.False(module.IsValid(new MtdValue { Name = "pump", Time = 0 }));
    }

    [Fact]
    public async Task A_data_IO_reads_through_a_pipeline_handed_to_it_alone()
    {
        device.Registers[5] = 7;
        var dataIO = new ModbusDataIO();

        // The data IO is given only the hub's pipeline, never added to the hub itself.
        dataIO.LoadingPipeline((await Hub.Build(cfg)).Protocols.Single().Pipeline);

        Assert.Equal(new ushort[] { 7 }, dataIO.Read(new MethodParameters { MethodName = "ReadHoldingRegisters", Parameters = [1, 5, 1] }));
    }

    [Fact]
    public async Task Configuration_lists_name_the_masters_methods_and_the_transports_settings()
    {
        var hub = await Hub.Build(cfg);
        var protocol = hub.Protocols.Single();

        // Order() is needed because reflection returns methods in no fixed order.
        Assert.Equal(["ReadCoils", "ReadHoldingRegisters"], hub.DataIOs.Single().GetReadList().Order());
        Assert.Equal(["WriteSingleCoil", "WriteSingleRegister"], hub.DataIOs.Single().GetWriteList().Order());
        Assert.Equal(["CreateMaster"], protocol.GetProtocolList());
        Assert.Equal(["ReadTimeout", "WriteTimeout"], protocol.GetSysCfg().Select(x => x.Name).Order());
        Assert.Equal(1000, ((IModbusMaster)protocol.Pipeline).Transport.ReadTimeout);
    }
}
