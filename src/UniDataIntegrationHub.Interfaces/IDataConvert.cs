/*
 * Try-pattern conversion between raw objects and values, in each direction, with or without a
 * DataEntry to guide it.
 */
using UniDataIntegrationHub.Shared.DataIO;

namespace UniDataIntegrationHub.Interfaces;

public interface IDataConvert
{
    bool TryToValue(object obj, out object value, DataEntry dataEntry);

    bool TryToValue(object obj, out object value);

    bool TryFromValue(out object obj, object value, DataEntry dataEntry);

    bool TryFromValue(out object obj, object value);
}
