using System;
using System.IO;
using System.Linq;
using System.Threading;
using Ixrora.BthDrv_Interfaces;
using SimDevices;
using Xunit;

// The tests share one simulated ride, and one of them switches the meter off.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestRide
{
    static TestRide()
    {
        Environment.SetEnvironmentVariable(SimRide.EnvironmentVariable, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "test_ride.csv"));
    }

    /// <summary>Makes sure the simulated devices read test_ride.csv.</summary>
    public static void Use()
    {
        Assert.EndsWith("test_ride.csv", Sim.Ride.FileName);
    }

    public static bool WaitFor(Func<bool> condition, int timeout_msec = 10000)
    {
        DateTime start = DateTime.Now;
        while (!condition())
        {
            if ((DateTime.Now - start).TotalMilliseconds > timeout_msec)
                return false;
            Thread.Sleep(20);
        }
        return true;
    }

    // One driver for all tests, as the desktop keeps one: a second connection to the meter goes
    // through the same device object after its disconnect.
    static readonly Lazy<IBthDrv> driver = new Lazy<IBthDrv>(() => new Ixrora.BthDrv_Mac.BthDrv_Mac());

    /// <summary>Scans through the driver (the macOS one by default) for the service until a device whose name holds name_part turns up.</summary>
    public static IBthDevice Scan(Guid service, string name_part, IBthDrv bth_drv = null)
    {
        bth_drv = bth_drv ?? driver.Value;
        bth_drv.StartScanningForDevices(service);
        try
        {
            IBthDevice found = null;
            WaitFor(() => (found = bth_drv.GetDiscoveredBthDevices().FirstOrDefault(d => d.BthDeviceName.Contains(name_part))) != null);
            return found;
        }
        finally
        {
            bth_drv.StopScanningForDevices();
        }
    }
}
