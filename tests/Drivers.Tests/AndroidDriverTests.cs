/*
 * Runs the power meter, heart-rate strap and barometer drivers against the simulated devices
 * through the Android Bluetooth driver. xUnit builds a new instance for each test, so the
 * constructor's TestRide.Use() runs before every one. Scan finds a device by service and name part
 * on the single shared driver and hands it to the meter or strap class, and every assertion that
 * needs data polls with TestRide.WaitFor.
 */
using System;
using System.Linq;
using Ixrora.BarometerDrv_Interfaces;
using Ixrora.BaroMeterDrv_Droid;
using Ixrora.BikePowerMeter_Bth;
using Ixrora.BthDrv_Droid;
using Ixrora.BthDrv_Interfaces;
using Ixrora.HeartRateMeter_Bth;
using SimDevices;
using Xunit;

public class AndroidDriverTests
{
    static readonly Guid CYCLING_POWER = new Guid("00001818-0000-1000-8000-00805f9b34fb");
    static readonly Guid HEART_RATE = new Guid("0000180d-0000-1000-8000-00805f9b34fb");

    // One driver for all tests, as the mobile app keeps one.
    static readonly Lazy<IBthDrv> driver = new Lazy<IBthDrv>(() => new BthDrv_Droid());

    public AndroidDriverTests()
    {
        TestRide.Use();
    }

    /// <summary>
    /// Scanning stays on until a discovered device's name contains name_part, then stops. If
    /// WaitFor gives up first, found stays null and the caller connects to null.
    /// </summary>
    static IBthDevice Scan(Guid service, string name_part)
    {
        IBthDrv bth_drv = driver.Value;
        bth_drv.StartScanningForDevices(service);
        IBthDevice found = null;
        TestRide.WaitFor(() => (found = bth_drv.GetDiscoveredBthDevices().FirstOrDefault(d => d.BthDeviceName.Contains(name_part))) != null);
        bth_drv.StopScanningForDevices();
        return found;
    }

    [Fact]
    public void PowerMeter_OverTheAndroidDriver_ReportsPower()
    {
        using (var meter = new IxroraBikePowerMeter_BthDev())
        {
            meter.Connect(Scan(CYCLING_POWER, "_4321"));
            Assert.True(TestRide.WaitFor(() => meter.LastMsg10 != null));
            Assert.Equal(250, meter.LastMsg10.msg10_instantaneous_power_w);
        }
    }

    [Fact]
    public void PowerMeter_OverTheAndroidDriver_ACalibrationSentWhileTheMeterIsOffFails()
    {
        // Reuses the BLE check with a device found over this driver, so the off-meter failure is
        // tested on both scan paths.
        BleTests.ACalibrationSentWhileTheMeterIsOffFails(Scan(CYCLING_POWER, "_4321"));
    }

    [Fact]
    public void HeartRateStrap_OverTheAndroidDriver_ReportsHeartRate()
    {
        using (var strap = new IxroraHeartRateMeter_BthDev())
        {
            strap.Connect(Scan(HEART_RATE, "HRM_77"));
            Assert.True(TestRide.WaitFor(() => strap.LastMsg != null));
            Assert.Equal(141, strap.LastMsg.MsgHeartRateMeasurement);
        }
    }

    [Fact]
    public void HeartRateStrap_OverTheAndroidDriver_ComesBackAfterADropout()
    {
        using (var strap = new IxroraHeartRateMeter_BthDev())
        {
            IBthDevice device = Scan(HEART_RATE, "HRM_77");
            strap.Connect(device);
            Assert.True(TestRide.WaitFor(() => strap.LastMsg != null));
            bool dropped = false;
            device.BthDeviceDisconnected += (sender, e) => dropped = true;
            try
            {
                // The strap is switched back on in finally even if the drop is never seen, so
                // later tests don't find it off.
                Sim.HeartRateStrap.SwitchedOn = false;
                Assert.True(TestRide.WaitFor(() => dropped));
            }
            finally
            {
                Sim.HeartRateStrap.SwitchedOn = true;
            }
            // LastMsg still holds the message from before the dropout, so only one received after
            // this moment proves the reconnection. The wait is given 15000 instead of its default.
            DateTime back_on = DateTime.Now;
            Assert.True(TestRide.WaitFor(() => strap.LastMsg != null && strap.LastMsg.MsgTimeReceived > back_on, 15000));
        }
    }

    [Fact]
    public void Barometer_ReportsTheRidesAltitude()
    {
        IBaroMeterDrv barometer = new BaroMeterDrv_Droid();
        AltitudeEventArgs reading = null;
        barometer.AltitudeChanged += (sender, e) => reading = e;
        Assert.True(barometer.IsBaroMeterAvailable);
        barometer.Connect();
        try
        {
            Assert.True(TestRide.WaitFor(() => reading != null));
        }
        finally
        {
            barometer.Disconnect();
        }
        // Precision 0 compares after rounding to whole units, so any reading that rounds to 850
        // passes.
        Assert.Equal(850, reading.BaroMeterAltitude, 0);
    }
}
