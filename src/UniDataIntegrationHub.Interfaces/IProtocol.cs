/*
 * A configurable protocol built from connections or parameters, exposing its pipeline, connection
 * and protocol names.
 */
namespace UniDataIntegrationHub.Interfaces;

public interface IProtocol : ICfg
{
    string Name { get; }

    object Pipeline { get; }

    IConnection Connector { get; }

    void Create(List<IConnection> connections);

    void Create(object[] parameters);

    IEnumerable<string> GetProtocolList();
}
