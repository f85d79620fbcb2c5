/*
 * A named point holding a raw value and a value, with asynchronous updates and its DataEntry.
 */
using UniDataIntegrationHub.Shared.DataIO;

namespace UniDataIntegrationHub.Interfaces;

public interface IDataPoint
{
    string Name { get; }

    object RawValue { get; set; }

    object Value { get; set; }

    ValueTask UpdateData();

    ValueTask ExecuteDataUpdate();

    DataEntry GetDataEntry();
}
