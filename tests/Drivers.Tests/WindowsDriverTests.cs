/*
 * Runs the Bluetooth power meter and heart rate strap drivers over two builds of the Windows
 * Bluetooth driver, loaded side by side through the extern aliases win10 and win10_1703. Each test
 * calls TestRide.Scan with a service UUID and a part of the device name, connects the meter or
 * strap to the device found, and waits for a decoded message. Each driver object is created lazily
 * once and kept for all tests, so the dropout test reconnects through the same driver.
 */
extern alias win10;
extern alias win10_1703;
using System;
using Ixrora.BikePowerMeter_Bth;
using Ixrora.BthDrv_Interfaces;
using Ixrora.HeartRateMeter_Bth;
using SimDevices;
using Xunit;

public class WindowsDriverTests
{
    /// <summary>
    /// The Bluetooth standard 16-bit Cycling Power (0x1818) and Heart Rate (0x180D) service UUIDs,
    /// written in base UUID form.
    /// </summary>
    static readonly Guid CYCLING_POWER = new Guid("00001818-0000-1000-8000-00805f9b34fb");
    static readonly Guid HEART_RATE = new Guid("0000180d-0000-1000-8000-00805f9b34fb");

    // One driver of each build for all tests, as the desktop keeps one.
    static readonly Lazy<IBthDrv> win10_drv = new Lazy<IBthDrv>(() => new win10::Ixrora.BthDrv_Windows_win10.BthDrv_Windows());
    /// <summary>
    /// Both aliases expose the same class name, so the alias alone chooses the assembly.
    /// </summary>
    static readonly Lazy<IBthDrv> win10_1703_drv = new Lazy<IBthDrv>(() => new win10_1703::Ixrora.BthDrv_Windows_win10.BthDrv_Windows());

    public WindowsDriverTests()
    {
        TestRide.Use();
    }

    [Theory]
    [InlineData("win10")]
    [InlineData("win10.1703")]
    public void PowerMeter_OverTheWindowsDriver_ReportsPower(string build)
    {
        using (var meter = new IxroraBikePowerMeter_BthDev())
        {
            // The theory's string picks the lazy driver; Scan returns null if no device name
            // containing "_4321" appears within its wait.
            meter.Connect(TestRide.Scan(CYCLING_POWER, "_4321", (build == "win10" ? win10_drv : win10_1703_drv).Value));
            Assert.True(TestRide.WaitFor(() => meter.LastMsg10 != null));
            Assert.Equal(250, meter.LastMsg10.msg10_instantaneous_power_w);
        }
    }

    [Fact]
    public void HeartRateStrap_OverTheWin10Driver_ReportsHeartRate()
    {
        using (var strap = new IxroraHeartRateMeter_BthDev())
        {
            strap.Connect(TestRide.Scan(HEART_RATE, "HRM_77", win10_drv.Value));
            Assert.True(TestRide.WaitFor(() => strap.LastMsg != null));
            Assert.Equal(141, strap.LastMsg.MsgHeartRateMeasurement);
        }
    }

    [Fact]
    public void PowerMeter_OverThe1703Driver_ReconnectsAfterADropout()
    {
        using (var meter = new IxroraBikePowerMeter_BthDev())
        {
            IBthDevice device = TestRide.Scan(CYCLING_POWER, "_4321", win10_1703_drv.Value);
            bool? signal_lost = null;
            // The handler is hooked before Connect so that the disconnect caused by the dropout is
            // seen.
            device.BthDeviceDisconnected += (sender, e) => signal_lost = e.SignalLost;
            meter.Connect(device);
            Assert.True(TestRide.WaitFor(() => meter.LastMsg10 != null));
            try
            {
                Sim.PowerMeter.SwitchedOn = false;
                Assert.True(TestRide.WaitFor(() => signal_lost != null));
            }
            finally
            {
                Sim.PowerMeter.SwitchedOn = true;
            }
            Assert.True(signal_lost);
            // Taken after the meter is switched back on, so only data received later counts.
            DateTime back_on = DateTime.Now;
            // Waits up to 15 s for a page 10 message newer than back_on, which shows the meter
            // reconnected without the test calling Connect again.
            Assert.True(TestRide.WaitFor(() => meter.LastMsg10.MsgTimeReceived > back_on, 15000));
        }
    }
}
