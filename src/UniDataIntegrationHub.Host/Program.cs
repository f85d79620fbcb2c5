/*
 * Builds the hub from its configuration file, then prints every aggregated point's value each
 * second.
 */
using UniDataIntegrationHub.Host;

var hub = await Hub.Build(Hub.Load(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "hub.json")));
while (true)
{
    foreach (var module in hub.DataPointAggregator.AggregatedDataPoints)
        Console.WriteLine($"{module.Name}: {module.GetValue()}");
    await Task.Delay(1000);
}
