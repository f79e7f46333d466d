/*
 * Feeds heart rate messages into a DeviceMeas_HR and checks the averages that the basic ride
 * calculation writes into a Meas_Buffer, before and after a lap press.
 */
using System;
using System.Collections.Generic;
using Ixrora.HeartRateMeter_Interfaces;
using UserSoftware;
using Xunit;

namespace Mobile.Tests
{
    public class CalculatedMeasTests
    {
        static void Beat(DeviceMeas_HR device, byte bpm)
        {
            device.OnMsgReceived(new HEART_RATE_MSG(new byte[] { 0x00, bpm }, DateTime.Now));
        }

        static double? Value(Meas_Buffer buffer, ID_PARAM_NAME param_name)
        {
            // The cast assumes the parameter is stored as a CParamValueDouble and throws
            // otherwise.
            return ((CParamValueDouble)buffer.Get(param_name)).Value1;
        }

        [Fact]
        public void Heart_rate_averages_cover_the_ride_and_the_lap_since_the_last_lap_press()
        {
            MobileHost.Start();
            var device = new DeviceMeas_HR(DEVICE_NAME.HEART_RATE) { DeviceStatus = RECORDING_TASK_STATUS.SAVING };
            var buffer = new Meas_Buffer();
            var calculated = new CalculatedMeas_HearRate_basic_ride(new List<IDeviceMeas> { device }, buffer);
            // Read from the profile so that the percent check follows whatever maximum it holds.
            int max_hr = CfgDataMgr.Instance.CfgUserProfile.UserMaxHr;

            Beat(device, 100);
            Beat(device, 120);
            calculated.Calculate();
            // Ride and lap both cover 100 and 120: (100 + 120) / 2 = 110.
            Assert.Equal(110, Value(buffer, ID_PARAM_NAME.HR_AVG));
            Assert.Equal(110, Value(buffer, ID_PARAM_NAME.HR_LAP));

            // Right after a lap press the lap shows the lap just closed, not a blank.
            calculated.Lap();
            calculated.Calculate();
            Assert.Equal(110, Value(buffer, ID_PARAM_NAME.HR_LAP));

            Beat(device, 150);
            Beat(device, 170);
            calculated.Calculate();
            // The ride covers all four beats, (100 + 120 + 150 + 170) / 4 = 135, while the lap
            // covers only the two since the press, (150 + 170) / 2 = 160.
            Assert.Equal(135, Value(buffer, ID_PARAM_NAME.HR_AVG));
            Assert.Equal(160, Value(buffer, ID_PARAM_NAME.HR_LAP));
            // The percent of maximum uses the latest beat, 170.
            Assert.Equal(170.0 / max_hr * 100, Value(buffer, ID_PARAM_NAME.HR_PERCENTMAX).Value, 6);
        }
    }
}
