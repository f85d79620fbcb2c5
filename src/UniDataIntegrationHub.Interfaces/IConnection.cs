/*
 * A configurable connection exposing its name, state and underlying connector.
 */
namespace UniDataIntegrationHub.Interfaces;

public interface IConnection : ICfg
{
    string Name { get; }

    bool Connected { get; }

    object Connector { get; }
}
