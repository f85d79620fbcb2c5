/*
 * Runs a single long-running background loop that polls data points every TimeSpan while Enabled
 * is set. Start splits the points into an async group updated with Parallel.ForEach and a sync
 * group updated one by one, the async group first on each pass. Two flags stop a group from
 * starting again while its previous pass is still marked running. Stop only pauses the loop;
 * Dispose cancels it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace UniDataIntegrationHub.DataAcquisitionPool
{
    internal class DataPoller : IDisposable
    {
        /// <summary>
        /// Both fields hold lazy Where queries over the sequence given to Start, so they are
        /// re-evaluated on every pass.
        /// </summary>
        IEnumerable<DataPoint> SyncedDataPoints;
        IEnumerable<DataPoint> AsyncDataPoints;

        CancellationTokenSource CancellationTokenSource { get; set; }
        internal TimeSpan TimeSpan { get; set; }
        internal bool Enabled { get; set; }

        bool IsAsyncParallel = false;
        bool IsSyncForeach = false;
        internal DataPoller()
        {
            CancellationTokenSource = new CancellationTokenSource();
            // The default 1 ms pause is only the loop period; each point's own Interval decides
            // whether it actually does IO.
            TimeSpan = TimeSpan.FromMilliseconds(1);
            // The loop starts as soon as the poller is constructed and stays idle until Start sets
            // Enabled.
            Task.Factory.StartNew(StartPollingTask, TaskCreationOptions.LongRunning);
        }

        internal void Start(IEnumerable<DataPoint> dataPoints)
        {
            SyncedDataPoints = dataPoints.Where(x => !x.IsAsync);
            AsyncDataPoints = dataPoints.Where(x => x.IsAsync);
            Enabled = true;
        }

        internal void Stop()
        {
            Enabled = false;
        }

        private async Task StartPollingTask()
        {
            while (CancellationTokenSource.IsCancellationRequested == false)
            {
                if (Enabled)
                {
                    if (IsAsyncParallel == false)
                    {
                        IsAsyncParallel = true;
                        // This completes synchronously after Parallel.ForEach returns, so the
                        // async group finishes before the sync group starts.
                        await UpdateDataPointsParallelAsync();
                    }
                    if (IsSyncForeach == false)
                    {
                        IsSyncForeach = true;
                        // The returned task is not awaited, but the method runs synchronously and
                        // has finished by the time it returns.
                        UpdateDataPointsAsync();
                    }
                }

                await Task.Delay(TimeSpan);
            }
        }

        private Task UpdateDataPointsAsync()
        {
            try
            {
                if (SyncedDataPoints != null)
                {
                    foreach (var dataPoint in SyncedDataPoints)
                    {
                        dataPoint.UpdateData();
                    }
                }
            }
            catch (Exception e)
            {
                NLog.Log.Error(e);
            }
            finally
            {
                IsSyncForeach = false;
            }

            return Task.CompletedTask;
        }

        private ValueTask UpdateDataPointsParallelAsync()
        {
            try
            {
                if (AsyncDataPoints != null)
                {
                    // Parallel.ForEach blocks until every point is done; any exception escaping
                    // UpdateData comes back as an AggregateException and is logged below.
                    Parallel.ForEach(AsyncDataPoints, x => x.UpdateData());
                }
            }
            catch (Exception exception)
            {
                NLog.Log.Error(exception);
            }
            finally
            {
                IsAsyncParallel = false;
            }

            return new ValueTask();
        }

        public void Dispose()
        {
            // Cancellation is seen at the top of the loop, after the current pass and delay end.
            CancellationTokenSource.Cancel();
        }
    }
}
