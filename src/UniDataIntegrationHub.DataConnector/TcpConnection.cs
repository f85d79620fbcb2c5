/*
 * Opens a TCP client to the host and port taken from a connector's user configuration, and exposes
 * its name, connection state and the client itself. Init with a DataConnectorInfo starts
 * connecting without waiting. A failed connect is only logged, so Connected stays false.
 */
using System.Net.Sockets;
using System.Reflection;
using UniDataIntegrationHub.AbstractClass;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.NLog;
using UniDataIntegrationHub.Shared.DataConnector;

namespace UniDataIntegrationHub.DataConnector;

/// <summary>
/// A TCP connection to a device, made from a DataConnectorInfo whose UsrCfg is a ConnectionAddress.
/// </summary>
public class TcpConnection : InstanceHelp, IConnection
{
    DataConnectorInfo dataConnectorInfo;
    object syscfg;
    ConnectionAddress usrcfg;
    TcpClient tcpClient;

    public string Name => dataConnectorInfo?.Name;

    public bool Connected => tcpClient?.Connected ?? false;

    public object Connector => tcpClient;

    public void Init(object cfg)
    {
        if (cfg is DataConnectorInfo info)
        {
            dataConnectorInfo = info;
            usrcfg = jObjectConverterHelp.Convert<ConnectionAddress>(info.Cfg?.UsrCfg);
            syscfg = info.Cfg?.SysCfg;
            // When no address comes out of the conversion, no client is made, and Connector stays
            // null.
            if (usrcfg is null) return;
            tcpClient = new TcpClient();
            // The connect task is not awaited, so Init returns at once; the continuation runs only
            // on a fault and logs the connector name with the address.
            tcpClient.ConnectAsync(usrcfg.Hostname, usrcfg.Port)
                .ContinueWith(t => Log.Warn(t.Exception, $"{Name} 连接 {usrcfg.Hostname}:{usrcfg.Port} 失败"), TaskContinuationOptions.OnlyOnFaulted);
        }
    }

    /// <summary>
    /// Only stores both configurations; it creates no client and does not connect.
    /// </summary>
    public void Init(object syscfg, object usrcfg)
    {
        this.syscfg = syscfg;
        this.usrcfg = jObjectConverterHelp.Convert<ConnectionAddress>(usrcfg);
    }

    public IEnumerable<PropertyInfo> GetSysCfg()
    {
        return attributeHelp.GetProperties(typeof(TcpClient));
    }

    /// <summary>
    /// Returns an empty ConnectionAddress, the same type that Init converts user configuration
    /// into.
    /// </summary>
    object ICfg.GetUsrCfg()
    {
        return new ConnectionAddress();
    }
}
