/*
 * Contract for a configurable data input/output that reads and writes through a protocol, lists
 * readable and writable names, loads its pipeline and raises DataReceived.
 */
using UniDataIntegrationHub.Shared.Event;

namespace UniDataIntegrationHub.Interfaces;

public interface IDataIO : ICfg
{
    event EventHandler<DataIOReceivedEventArgs> DataReceived;

    string Name { get; }

    bool AllowWrite { get; }

    IProtocol Protocol { get; }

    IEnumerable<string> GetReadList();

    IEnumerable<string> GetWriteList();

    void LoadingPipeline(List<IProtocol> protocols);

    void LoadingPipeline(object pipeline);

    object Read(object info);

    object Write(object info);
}
