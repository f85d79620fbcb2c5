using Newtonsoft.Json;
using UniDataIntegrationHub.AbstractFactory;
using UniDataIntegrationHub.DataAcquisitionPool;
using UniDataIntegrationHub.DataAggregator;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.NLog;
using UniDataIntegrationHub.ReflexHelp;
using UniDataIntegrationHub.Shared.DataAggregator;
using UniDataIntegrationHub.Shared.DataConnector;
using UniDataIntegrationHub.Shared.DataIO;
using UniDataIntegrationHub.Shared.Factory;

namespace UniDataIntegrationHub.Host;

/// <summary>
/// What hub.json holds: the factories to build, the data points to poll and the modules over them.
/// </summary>
public class HubCfg
{
    public FactoryCfg FactoryCfg { get; set; }

    public List<DataEntry> DataEntries { get; set; }

    public List<ModuleDataEntry> ModuleDataEntries { get; set; }
}

/// <summary>
/// The hub as its configuration builds it: connections, protocols over them, data IOs over those,
/// the polled data points and the module data points.
/// </summary>
public class Hub
{
    public List<IConnection> Connections { get; } = new();

    public List<IProtocol> Protocols { get; } = new();

    public List<IDataIO> DataIOs { get; } = new();

    public DataPool DataPool { get; } = new();

    public DataPointAggregator DataPointAggregator { get; } = new();

    public static HubCfg Load(string path) => JsonConvert.DeserializeObject<HubCfg>(File.ReadAllText(path));

    public static async Task<Hub> Build(HubCfg cfg)
    {
        var hub = new Hub();
        // Each item is tried as a connection, then a protocol, then a data IO; the first kind with
        // a factory for the name wins.
        foreach (var info in cfg.FactoryCfg.FactoryInfos.Where(x => x.IsActive))
        {
            foreach (var item in info.FactoryItems.Where(x => x.IsActive))
            {
                if (!Make<IConnection, DataConnectorInfo>(hub.Connections, info, item)
                    && !Make<IProtocol, ProtocolInfo>(hub.Protocols, info, item)
                    && !Make<IDataIO, DataIOInfo>(hub.DataIOs, info, item))
                    Log.Warn($"未知工厂 {info.FactoryName}");
            }
        }

        // Order matters: protocols bind to connections before data IOs bind to protocols, points
        // resolve data IOs, and modules need the created points.
        hub.Protocols.ForEach(x => x.Create(hub.Connections));
        hub.DataIOs.ForEach(x => x.LoadingPipeline(hub.Protocols));
        await hub.DataPool.CreateDataPoints(cfg.DataEntries, hub.DataIOs);
        await hub.DataPool.Run();
        await hub.DataPointAggregator.CreateModuleDataPoints(hub.DataPool.DataPoints, cfg.ModuleDataEntries);
        return hub;
    }

    /// <summary>
    /// Makes and inits the item when the factory is of kind T; false when it is not.
    /// </summary>
    private static bool Make<T, TInfo>(List<T> list, FactoryInfo info, FactoryItem item) where T : class, ICfg
    {
        var factory = FactoryProducer.GetFactory<T>(info.FactoryName);
        // No factory of kind T has this name, so the caller tries the next kind.
        if (factory == null) return false;
        var obj = factory.GetObject(item.FactoryItemName);
        if (obj == null)
        {
            Log.Warn($"{info.FactoryName} 未知 {item.FactoryItemName}");
            // Counted as handled so no other kind is tried, though nothing is added.
            return true;
        }

        obj.Init(JObjectConverterHelp.Instance.Convert<TInfo>(item.FactoryItemEntity));
        list.Add(obj);
        return true;
    }
}
