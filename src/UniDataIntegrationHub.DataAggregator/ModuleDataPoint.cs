/*
 * Presents one module entry and its matching data points as a single aggregated point. Reads come
 * from the first data point. Writes take an MtdValue and route its parameters to data points
 * according to each module data point entry's send strategy. IsValid decides whether an incoming
 * value belongs to this module.
 */
using System.Linq;
using UniDataIntegrationHub.DataAcquisitionPool;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.Shared.DataAggregator;
using UniLib.DataDef;

namespace UniDataIntegrationHub.DataAggregator;

public class ModuleDataPoint : IAggregatedDataPoint
{
    readonly ModuleDataEntry moduleDataEntry;
    /// <summary>
    /// When built by DataPointAggregator this is a deferred filter over the source points,
    /// evaluated again on every enumeration.
    /// </summary>
    readonly IEnumerable<DataPoint> dataPoints;

    public ModuleDataPoint(ModuleDataEntry moduleDataEntry, IEnumerable<DataPoint> dataPoints)
    {
        this.moduleDataEntry = moduleDataEntry;
        this.dataPoints = dataPoints;
    }

    public string Name => moduleDataEntry.Name;

    public string Description => moduleDataEntry.Description;

    /// <summary>
    /// Returns the value of the first data point in source order, and any other matched points are
    /// ignored.
    /// </summary>
    public object GetValue()
    {
        var dataPoint = dataPoints
                .FirstOrDefault();

        return dataPoint.Value;
    }

    /// <summary>
    /// Returns true for any MtdValue, even when no parameter matched, and false for anything else.
    /// Entries are applied in list order, so a later entry can overwrite a value written by an
    /// earlier one.
    /// </summary>
    public bool SetValue(object value)
    {
        if (value is MtdValue mtdValue)
        {
            moduleDataEntry.ModuleDataPointEntries?.ForEach(x =>
            {
                switch (x.SendStrategy)
                {
                    case SendStrategy.None:
                        {

                        }
                        break;
                    case SendStrategy.Broadcast:
                        {
                            // Broadcast writes the first parameter named like the entry to every
                            // data point of this module, not only to the entry's own point.
                            foreach (var item in mtdValue.Params)
                            {
                                if (x.Name == item.Name)
                                {
                                    dataPoints.ToList().ForEach(dataPoint =>
                                    {
                                        dataPoint.Value = item.Value;
                                    });
                                    break;
                                }
                            }
                        }
                        break;
                    case SendStrategy.ExactMatch:
                        {
                            // ExactMatch writes that parameter only to the first point whose name
                            // equals the entry's DataPointName.
                            foreach (var item in mtdValue.Params)
                            {
                                if (x.Name == item.Name)
                                {
                                    foreach (var dataPoint in dataPoints)
                                    {
                                        if (dataPoint.Name == x.DataPointName)
                                        {
                                            dataPoint.Value = item.Value;
                                            break;
                                        }
                                    }

                                    break;
                                }
                            }
                        }
                        break;
                    case SendStrategy.UseDefault:
                        {
                            // UseDefault ignores the incoming parameters and writes the entry's
                            // Defvalue to its named point.
                            foreach (var dataPoint in dataPoints)
                            {
                                if (dataPoint.Name == x.DataPointName)
                                {
                                    dataPoint.Value = x.Defvalue;
                                    break;
                                }
                            }
                        }
                        break;
                }
            });
            return true;
        }
        else
            return false;
    }

    public T GetTransformedValue<T>(Func<object, IEnumerable<IDataPoint>, T> func)
    {
        // Passes the module entry as a plain object, so func must cast it to read its fields.
        return func
            .Invoke(moduleDataEntry, dataPoints);
    }

    public bool IsValid(object value)
    {
        if (value is MtdValue mtdValue)
        {
            // Example: with SkipOnZero set, a matching name with Time 0 or below gives false.
            // Without SkipOnZero, the name match alone decides.
            return mtdValue.Name == moduleDataEntry.Name && (!(moduleDataEntry.SkipOnZero && mtdValue.Time <= 0));
        }
        else
            return false;
    }

}
