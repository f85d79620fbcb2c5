/*
 * Builds one aggregated point per module entry that has at least one matching acquired data point
 * and appends it to AggregatedDataPoints. The set only grows, so calling CreateModuleDataPoints
 * again adds new entries beside the old ones.
 */
using System.Linq;
using UniDataIntegrationHub.DataAcquisitionPool;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.Shared.DataAggregator;

namespace UniDataIntegrationHub.DataAggregator;

public class DataPointAggregator
{
    public DataPointAggregator()
    {
        AggregatedDataPoints = Enumerable.Empty<IAggregatedDataPoint>();
    }

    public IEnumerable<IAggregatedDataPoint> AggregatedDataPoints { get; set; }

    public Task CreateModuleDataPoints(
        IEnumerable<UniDataIntegrationHub.DataAcquisitionPool.DataPoint> dataPoints,
        IEnumerable<ModuleDataEntry> moduleDataEntries)
    {
        foreach (var item in moduleDataEntries)
        {
            //если точка передана для обработки
            var foundDataPoints = dataPoints
                .Where(x => item.ModuleDataPointEntries.Any(y => y.DataPointName == x.Name));

            if (foundDataPoints != null && foundDataPoints.Any())
            {
                AggregatedDataPoints = AggregatedDataPoints.Append(new ModuleDataPoint(item, foundDataPoints));
            }
        }

        return Task.CompletedTask;
    }
}
