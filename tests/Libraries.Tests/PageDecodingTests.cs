/*
 * Checks the decoding of raw power meter pages into ANT_MSG_10 and ANT_MSG_50 objects and the
 * mapping of model numbers to power models.
 */
using System;
using Ixrora.BikePowerMeter_Bth;
using Ixrora.BikePowerMeter_Interfaces;
using Xunit;

public class PageDecodingTests
{
    [Fact]
    public void Page10_GivesPowerAndCadence()
    {
        var msg = new ANT_MSG_10(new byte[] { 0x10, 7, 0xB2, 90, 0x10, 0x27, 0x2C, 0x01 }, DateTime.Now);
        Assert.Equal(300, msg.msg10_instantaneous_power_w);
        Assert.Equal(90, msg.msg10_instantaneous_cadence_rpm);
        Assert.True(msg.msg10_pedal_power_right_pedal_contribution);
        Assert.Equal(50, msg.msg10_pedal_power_perc);
    }

    [Fact]
    public void Page50_GivesModel()
    {
        var msg = new ANT_MSG_50(new byte[] { 0x50, 0xFF, 0xFF, 3, 60, 0, 115, 0 }, DateTime.Now);
        Assert.Equal(60, msg.msg50_manufacturer_id);
        // The model number decoded from page 50 must map to the expected model, as must the number
        // 300 passed directly.
        Assert.Equal(POWER_MODEL.POWER_MODEL_2INpower, IxroraBikePowerMeter_BthDev.GetPowerModel(msg.msg50_model_number));
        Assert.Equal(POWER_MODEL.POWER_MODEL_INpower, IxroraBikePowerMeter_BthDev.GetPowerModel(300));
        // An unrecognised number such as 200 is expected to give Unknown rather than throw.
        Assert.Equal(POWER_MODEL.POWER_MODEL_Unknown, IxroraBikePowerMeter_BthDev.GetPowerModel(200));
    }

    [Fact]
    public void ShortPayload_IsRefused()
    {
        // A three-byte payload is expected to make the constructor throw the library's meter
        // exception.
        Assert.Throws<IxroraBikePowerMeterException>(() => new ANT_MSG_10(new byte[] { 0x10, 1, 2 }, DateTime.Now));
    }
}
