namespace Ixrora.BikePowerMeter_Ant
{
    /// <summary>
    /// Page numbers (byte 0 of a broadcast payload) that ANT_dChannelResponseHandler decodes.
    /// </summary>
    internal enum ANT_MSG_DEF
    {
        PAGE_CAL_TEMP_RESP = 0x01,
        PAGE_CAL_RESP = 0x02,
        PAGE_BATT = 0x10,
        PAGE_STERING = 0x13,
        PAGE_PRODUCT_ID = 0x50,
        PAGE_MFG_SPEC = 0x51,
        PAGE_MFG_SPEC_INPOWER = 0x52,
        PAGE_FW_UPDATE_RESP = 0xF1,
        PAGE_RAW_DATA_FW110_FAST = 0xF2,
        PAGE_RAW_DATA_FW110_SLOW = 0xF3,
        PAGE_RAW_DATA_FW110_SLOW2 = 0xF4,
    }
}
