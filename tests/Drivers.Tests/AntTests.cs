/*
 * Runs the ANT power meter driver against the simulated meter, which TestRide sets to read
 * test_ride.csv. One test connects with a serial number and checks the first decoded pages against
 * the ride. The other switches the simulated meter off and expects a disconnect event flagged as a
 * lost signal.
 */
using Ixrora.BikePowerMeter_Ant;
using Ixrora.BikePowerMeter_Interfaces;
using SimDevices;
using Xunit;

public class AntTests
{
    public AntTests()
    {
        TestRide.Use();
    }

    [Fact]
    public void Connect_ReportsTheRidesPowerAndCadence()
    {
        using (var meter = new IxroraBikePowerMeter_AntDev())
        {
            meter.Connect(4321);
            Assert.True(meter.IsConnected());
            // Waits, up to TestRide's 10 s default, until both a page 10 and a page 50 message
            // have arrived.
            Assert.True(TestRide.WaitFor(() => meter.LastMsg10 != null && meter.LastMsg50 != null));
            Assert.Equal(250, meter.LastMsg10.msg10_instantaneous_power_w);
            Assert.Equal(90, meter.LastMsg10.msg10_instantaneous_cadence_rpm);
            Assert.Equal(POWER_MODEL.ROTOR_INSPIDER, meter.GetPowerModel());
            // The serial number passed to Connect must come back in the messages.
            Assert.Equal(4321, meter.LastMsg.MsgSerialNumber_Long);
        }
    }

    [Fact]
    public void LostSignal_EndsInADisconnect()
    {
        using (var meter = new IxroraBikePowerMeter_AntDev())
        {
            bool? signal_lost = null;
            // Null means no disconnect event yet; the handler stores whether the event reported a
            // lost signal.
            meter.ev_disconnect += lost => signal_lost = lost;
            meter.Connect();
            Assert.True(TestRide.WaitFor(() => meter.LastMsg != null));
            try
            {
                Sim.PowerMeter.SwitchedOn = false;
                Assert.True(TestRide.WaitFor(() => signal_lost != null));
            }
            finally
            {
                // The meter is switched back on even if the wait fails, so later tests sharing the
                // simulator still get data.
                Sim.PowerMeter.SwitchedOn = true;
            }
            Assert.True(signal_lost);
            Assert.False(meter.IsConnected());
        }
    }
}
