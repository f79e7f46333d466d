/*
 * Checks the Bluetooth power meter and heart-rate strap classes against the simulated devices
 * found by TestRide.Scan: decoded messages, manual calibration, firmware loading and a write that
 * fails while the meter is off. The constructor runs TestRide.Use() before every test. Each test
 * connects a fresh meter or strap inside a using block, so it is disposed afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixrora.BikePowerMeter_Ant;
using Ixrora.BikePowerMeter_Bth;
using Ixrora.BikePowerMeter_Interfaces;
using Ixrora.BthDrv_Interfaces;
using Ixrora.HeartRateMeter_Bth;
using SimDevices;
using Xunit;

public class BleTests
{
    static readonly Guid CYCLING_POWER = new Guid("00001818-0000-1000-8000-00805f9b34fb");
    static readonly Guid HEART_RATE = new Guid("0000180d-0000-1000-8000-00805f9b34fb");

    public BleTests()
    {
        TestRide.Use();
    }

    [Fact]
    public void PowerMeter_ReportsModelSerialAndPower()
    {
        using (var meter = new IxroraBikePowerMeter_BthDev())
        {
            meter.Connect(TestRide.Scan(CYCLING_POWER, "_4321"));
            Assert.True(TestRide.WaitFor(() => meter.LastMsg50 != null && meter.LastMsg51 != null && meter.LastMsg10 != null));
            Assert.Equal(POWER_MODEL.INSPIDER, meter.GetPowerModel());
            Assert.Equal(4321, meter.Serial_Number);
            Assert.Equal(250, meter.LastMsg10.msg10_instantaneous_power_w);
        }
    }

    [Fact]
    public void PowerMeter_ManualCalibrationGetsItsReply()
    {
        using (var meter = new IxroraBikePowerMeter_BthDev())
        {
            meter.Connect(TestRide.Scan(CYCLING_POWER, "_4321"));
            ANT_MSG_01_AC_AF reply;
            // Two requests in a row: the second must return its own reply (812), not the first
            // one's 1000 again.
            Assert.True(meter.SendManualCalibration(out reply));
            Assert.Equal(1000, reply.msg01_ac_af_cal_data);
            Assert.True(meter.SendManualCalibration(out reply));
            Assert.Equal(812, reply.msg01_ac_af_cal_data);
        }
    }

    [Fact]
    public void PowerMeter_ACalibrationSentWhileTheMeterIsOffFails()
    {
        ACalibrationSentWhileTheMeterIsOffFails(TestRide.Scan(CYCLING_POWER, "_4321"));
    }

    /// <summary>Connects the meter, switches it off, and expects the calibration request's write to fail.</summary>
    internal static void ACalibrationSentWhileTheMeterIsOffFails(IBthDevice device)
    {
        using (var meter = new IxroraBikePowerMeter_BthDev())
        {
            meter.Connect(device);
            Assert.True(TestRide.WaitFor(() => meter.LastMsg10 != null));
            bool dropped = false;
            // The handler is added only after the connection and the first power message, so it
            // sees the drop caused below and not the connection itself.
            device.BthDeviceDisconnected += (sender, e) => dropped = true;
            try
            {
                Sim.PowerMeter.SwitchedOn = false;
                Assert.True(TestRide.WaitFor(() => dropped));
                ANT_MSG_01_AC_AF reply;
                // With the link down, the request must throw IxroraBikePowerMeterException rather
                // than return false.
                Assert.Throws<IxroraBikePowerMeterException>(() => meter.SendManualCalibration(out reply));
            }
            finally
            {
                // Switching the meter back on in finally keeps the simulator usable for the next
                // test even if an assertion failed.
                Sim.PowerMeter.SwitchedOn = true;
            }
        }
    }

    [Fact]
    public void PowerMeter_LoadsAFirmwareFile()
    {
        string image = Path.GetTempFileName();
        // The image is 600 bytes counting 0 to 255 and wrapping, because (byte)i keeps only the
        // low eight bits.
        File.WriteAllBytes(image, Enumerable.Range(0, 600).Select(i => (byte)i).ToArray());
        // The revision is ten above the simulated meter's current one, so the assert can tell that
        // the new image was taken.
        int new_rev = Sim.PowerMeter.SwRevision + 10;
        IxroraBikePowerMeter_AntDev.FwCreateFile(new List<string> { image }, image + ".fw", 1, 110, 60, 117, 1, 9, new_rev, 0, 256);
        byte[] bytes;
        // The packed .fw file is read back as bytes, which is the form FwLoadFile takes.
        IxroraBikePowerMeter_AntDev.ReadFile(image + ".fw", out bytes);
        using (var meter = new IxroraBikePowerMeter_BthDev())
        {
            meter.Connect(TestRide.Scan(CYCLING_POWER, "_4321"));
            Assert.True(TestRide.WaitFor(() => meter.LastMsg50 != null && meter.LastMsg51 != null));
            Assert.True(meter.FwLoadFile(bytes, null, false, ""));
            Assert.Equal(new_rev, Sim.PowerMeter.SwRevision);
        }
    }

    [Fact]
    public void HeartRateStrap_ReportsTheRidesHeartRate()
    {
        using (var strap = new IxroraHeartRateMeter_BthDev())
        {
            strap.Connect(TestRide.Scan(HEART_RATE, "HRM_77"));
            Assert.True(TestRide.WaitFor(() => strap.LastMsg != null));
            Assert.Equal(141, strap.LastMsg.MsgHeartRateMeasurement);
        }
    }
}
