/*
 * Wraps one configured data entry as a live point that keeps its latest raw value under a
 * reader-writer lock and converts it to and from a usable value through ModbusConvert with the
 * entry's settings. The point finds its IDataIO by name among the supplied list and caches it.
 * Values arrive either from polling in UpdateData/ExecuteDataUpdate, which follow the entry's
 * DataUpdateMode and Interval, or from the IO's DataReceived event when the entry is an active
 * receiver. Writing Value converts it back to raw data and sends it only when the resolved IO
 * allows writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UniDataIntegrationHub.Conversion;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.Shared.DataIO;
using UniDataIntegrationHub.Shared.Event;
using UniDataIntegrationHub.NLog;

namespace UniDataIntegrationHub.DataAcquisitionPool
{
    public class DataPoint : IDataPoint
    {
        /// <summary>
        /// Configuration shared with the caller; LastUpdateTime on it is overwritten here and
        /// serves as the polling schedule.
        /// </summary>
        readonly DataEntry dataEntry;
        /// <summary>
        /// Guards only the data field, so RawValue reads and writes from the poller thread and from
        /// DataReceived callbacks do not interleave.
        /// </summary>
        ReaderWriterLockSlim lockSlim = new ReaderWriterLockSlim();

        IDataIO cachedDataIO;
        private IDataIO dataIO
        {
            get
            {
                // The IO is looked up again when nothing is cached or when the entry's DataIOName
                // no longer matches the cached IO, so changing DataIOName switches the source on
                // the next access; if no IO matches, the cache stays null and every access repeats
                // the lookup.
                if (cachedDataIO == null || cachedDataIO.Name != dataEntry.DataIOName)
                {
                    cachedDataIO = GetDataIO();
                    // Only active receivers subscribe, and pushed data then replaces RawValue
                    // directly without going through the read schedule.
                    if (dataEntry.IsActiveReceiver && cachedDataIO != null)
                    {
                        cachedDataIO.DataReceived += DataIO_DataReceived;
                    }
                }

                return cachedDataIO;
            }
        }
        ModbusConvert modbusConvert;
        IEnumerable<IDataIO> dataIOs;
        internal bool IsAsync => dataEntry.IsAsync;

        object data;

        internal DataPoint(DataEntry dataEntry, IEnumerable<IDataIO> dataIOs)
        {
            this.dataEntry = dataEntry;
            // MinValue makes the first ShouldUpdateData check pass at once, so a new point is read
            // on the first poll.
            dataEntry.LastUpdateTime = DateTime.MinValue;
            this.dataIOs = dataIOs;
            modbusConvert = new ModbusConvert();
        }

        private IDataIO GetDataIO()
        {
            // SingleOrDefault returns null when no IO has this name and throws when two or more
            // share it.
            return dataIOs.SingleOrDefault(x => x.Name == dataEntry.DataIOName);
        }

        public string Name => dataEntry.Name;

        public object RawValue
        {
            get
            {
                try
                {
                    lockSlim.EnterReadLock();
                    return data;
                }
                finally
                {
                    lockSlim.ExitReadLock();
                }
            }
            set
            {
                try
                {
                    lockSlim.EnterWriteLock();
                    data = value;
                }
                finally
                {
                    lockSlim.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Convert raw value to value
        /// </summary>
        public object Value
        {
            get => GetValue();
            set => SetValue(value);
        }

        private object GetValue()
        {
            // A null raw value or a failed conversion both give null, so callers cannot tell the
            // two apart.
            if (RawValue != null)
            {
                if (modbusConvert.TryToValue(RawValue, out var value, dataEntry))
                {
                    return value;
                }
            }

            return null;
        }
        private object SetValue(object value)
        {
            // Writes need a resolved IO with AllowWrite set; a null value is ignored without any
            // log entry.
            if (dataIO?.AllowWrite ?? false)
            {
                if (value != null)
                {
                    if (modbusConvert.TryFromValue(out var data, value, dataEntry))
                    {
                        // The call reuses the method name and first two parameters of the entry's
                        // Write settings and puts the converted raw data third; Write must be set
                        // and hold at least two parameters, otherwise indexing throws.
                        var parameters = new MethodParameters { MethodName = dataEntry.Write?.MethodName, Parameters = new object[] { dataEntry.Write.Parameters[0], dataEntry.Write.Parameters[1], data } };
                        Log.Info($"{dataEntry.Name} 写入 {value}|{dataEntry.ScaleFactor}|{data}");
                        dataIO?.Write(parameters);
                    }
                }
            }
            else
            {
                Log.Info($"{dataIO?.AllowWrite} 不允许写入!");
            }

            return null;
        }

        /// <summary>
        /// Sends the value as is, then, if a Read is configured, reads back right away so RawValue
        /// and LastUpdateTime reflect the device after the write.
        /// </summary>
        private void WriteValue(object value)
        {
            if (value != null)
            {
                dataIO?.Write(value);

                if (dataEntry.Read != null)
                {
                    RawValue = dataIO?.Read(dataEntry.Read);
                    dataEntry.LastUpdateTime = DateTime.Now;
                }
            }
        }

        private void DataIO_DataReceived(object sender, DataIOReceivedEventArgs e)
        {
            // Runs on whatever thread raises the event; the RawValue setter takes the write lock.
            RawValue = e.Data;
        }

        public ValueTask UpdateData()
        {
            if (!ShouldUpdateData())
                return new ValueTask();

            return ExecuteDataUpdate();
        }

        private bool ShouldUpdateData()
        {
            // Interval is in seconds, e.g. LastUpdateTime 10:00:00 and Interval 5 give 10:00:05,
            // and every poll before then is skipped.
            var nextUpdateTime = dataEntry.LastUpdateTime.AddSeconds(dataEntry.Interval);
            return nextUpdateTime <= DateTime.Now;
        }

        public ValueTask ExecuteDataUpdate()
        {
            try
            {
                // A mode whose needed Read or Write is not configured matches no branch and
                // touches no IO, but the time is still stamped below.
                if (dataEntry.DataUpdateMode == DataUpdateMode.Read && dataEntry.Read != null)
                    RawValue = dataIO?.Read(dataEntry.Read);
                else if (dataEntry.DataUpdateMode == DataUpdateMode.Write && dataEntry.Write != null)
                    dataIO?.Write(dataEntry.Write);
                else if (dataEntry.DataUpdateMode == DataUpdateMode.WriteThenRead && dataEntry.Read != null && dataEntry.Write != null)
                {
                    dataIO?.Write(dataEntry.Write);
                    RawValue = dataIO?.Read(dataEntry.Read);
                }
                else if (dataEntry.DataUpdateMode == DataUpdateMode.ReadThenWrite && dataEntry.Read != null && dataEntry.Write != null)
                {
                    RawValue = dataIO?.Read(dataEntry.Read);
                    dataIO?.Write(dataEntry.Write);
                }
                else if (dataEntry.DataUpdateMode == DataUpdateMode.None)
                {
                    Log.Warn(dataEntry.Name + " 未定义更新模式");
                }
                // Reading Value here runs the conversion on the raw value just read.
                Log.Debug($"{Name} 数据更新模式{dataEntry.DataUpdateMode} 值 {Value}");
            }
            catch (Exception exception)
            {
                // Errors are logged and not rethrown, so one failing point does not stop the
                // poller's loop.
                Log.Error(exception);
            }
            finally
            {
                // Stamping in finally means a failed update also waits a full Interval before the
                // next attempt.
                dataEntry.LastUpdateTime = DateTime.Now;
            }

            // All work above is synchronous; the returned ValueTask is already complete.
            return new ValueTask();
        }

        public DataEntry GetDataEntry()
        {
            return dataEntry;
        }
    }
}
