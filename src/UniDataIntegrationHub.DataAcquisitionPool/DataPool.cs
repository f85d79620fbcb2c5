/*
 * Builds one DataPoint per configured entry, all sharing the same IDataIO list, and hands them to
 * a DataPoller for polling. CreateDataPoints must run before Run; otherwise Run logs a warning and
 * returns false.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.Shared.DataIO;
using UniDataIntegrationHub.NLog;

namespace UniDataIntegrationHub.DataAcquisitionPool
{
    public class DataPool
    {
        DataPoller dataPoller;

        public DataPool()
        {
            DataPoints = Enumerable.Empty<DataPoint>();
        }

        public IEnumerable<DataPoint> DataPoints { get; set; }

        public ValueTask CreateDataPoints(IEnumerable<DataEntry> dataEntries, IEnumerable<IDataIO> dataIOList)
        {
            // Each call creates a new poller whose background loop starts at once but stays idle
            // until Run.
            dataPoller = new DataPoller();

            foreach (var dataEntry in dataEntries)
            {
                // Each DataPoint is built here once per entry; Append chains it onto any points
                // already present, so repeated calls add to the set.
                DataPoints = DataPoints.Append(new DataPoint(dataEntry, dataIOList));
            }

            return default;
        }

        public ValueTask<bool> Run()
        {
            if (dataPoller == null)
            {
                Log.Warn("数据轮询器无效");
                return new ValueTask<bool>(false);
            }

            // The poller filters this sequence lazily, so it sees the points as they are on each
            // pass.
            dataPoller.Start(DataPoints);
            return new ValueTask<bool>(true);
        }
    }
}
