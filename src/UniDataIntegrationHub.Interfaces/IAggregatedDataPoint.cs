/*
 * Contract for a named value that can be read, set, validated, or transformed with data points.
 */
namespace UniDataIntegrationHub.Interfaces;

public interface IAggregatedDataPoint
{
    string Name { get; }

    string Description { get; }

    object GetValue();

    bool SetValue(object value);

    T GetTransformedValue<T>(Func<object, IEnumerable<IDataPoint>, T> func);

    bool IsValid(object value);
}
