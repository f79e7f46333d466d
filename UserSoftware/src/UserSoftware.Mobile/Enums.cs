namespace UserSoftware
{
    /// <summary>
    /// Measured and calculated parameters. The names are the keys of the parameter name file
    /// (CParamNameMgr) and of the user unit table.
    /// </summary>
    public enum ID_PARAM_NAME
    {
        NONE,
        ANGLE,
        ASCENT,
        BALANCE,
        BALANCE_AVG,
        BALANCE_LAP,
        CADENCE,
        CADENCE_AVG,
        CADENCE_LAP,
        CADENCE_MAX,
        CALORIES,
        DESCENT,
        DISTANCE,
        DISTANCE_LAP,
        ELEVATION,
        GRADE,
        HEART_RATE,
        HR_AVG,
        HR_AVG_PERCENTHRR,
        HR_AVG_PERCENTMAX,
        HR_LAP,
        HR_LAP_PERCENTHRR,
        HR_LAP_PERCENTMAX,
        HR_PERCENTHRR,
        HR_PERCENTMAX,
        HR_ZONE,
        LAPS,
        LATITUDE,
        LONGITUDE,
        OCA,
        OCA_AVG,
        OCA_LAP,
        OCP,
        OCP_AVG,
        OCP_LAP,
        PEDAL_SMOOTHNESS,
        POWER,
        POWER_10S_AVG,
        POWER_30S_AVG,
        POWER_3S_AVG,
        POWER_AVG,
        POWER_IF,
        POWER_LAP,
        POWER_MAX,
        POWER_NP,
        POWER_PERCENTFTP,
        POWER_TSS,
        POWER_WATTSPERKG,
        POWER_ZONE,
        SPEED,
        SPEED_AVG,
        SPEED_LAP,
        SPEED_MAX,
        TEMPERATURE,
        TIME,
        TIME_ELAPSED,
        TIME_LAP,
        TIME_OF_DAY,
        TIME_START,
        TORQUE,
        TORQUE_EFFECTIVENESS,
    }

    /// <summary>
    /// Units of the parameters. The names are the keys of the unit symbol file (CParamUnitMgr).
    /// </summary>
    public enum ID_PARAM_UNIT
    {
        NONE,
        BEETS_PER_MINUTE,
        CELCIUS,
        DEGREES_CELSIUS,
        DEGREES_FAHRENHEIT,
        DEGREES_SEXAGESIMAL,
        FARENHEIT,
        FEET,
        FOOT,
        KILOCALORIES,
        KILOGRAMS,
        KILOMETRES,
        KILOMETRES_PER_HOUR,
        METRES,
        METRES_PER_SECOND,
        MILES,
        MILES_PER_HOUR,
        NEWTON_METRE,
        PERCENT,
        POUNDS,
        REVOLUTIONS_PER_MINUTE,
        WATTS,
        WATTS_PER_KILOGRAM,
        WATTS_PER_POUND,
    }

    /// <summary> Groups of parameters offered when a data field is chosen </summary>
    public enum ID_PARAM_GROUP_NAME
    {
        CADENCE,
        CALORIES,
        DISTANCE,
        ELEVATION,
        GENERAL,
        HEART_RATE,
        OCA,
        POWER,
        SPEED,
        TIMER,
    }

    /// <summary> Devices that feed the recording task </summary>
    public enum DEVICE_NAME
    {
        POWER_METER,
        HEART_RATE,
        GPS,
        BARO_METER,
        TIMER,
    }

    /// <summary> What is being recorded </summary>
    public enum RECORDING_MODE
    {
        NONE,
        BASIC_TRAINING,
        TORQUE_360,
        RIDE,
        POWER,
        HR,
        PRE_TRAINING,
        FREE_TRAINING,
    }

    /// <summary> State of the recording task and of each device </summary>
    public enum RECORDING_TASK_STATUS
    {
        STOP,
        START,
        SAVING,
        PAUSED,
        PAUSE = PAUSED,
    }

    /// <summary> Commands that the pages send to the recording task </summary>
    public enum RECORDING_TASK_CMD
    {
        START,
        STOP,
        SAVING,
        PAUSE,
        CONTINUE,
        LAP,
        REQUIRE_TASK_STATUS,
    }

    /// <summary> Moments at which a recording file is written </summary>
    public enum RECORDING_FILE_EVENT
    {
        HEADER,
        RECORD,
        LAP,
        FOOTER,
    }

    /// <summary> Kind of recording file </summary>
    public enum RECORDING_FILE_TYPE
    {
        CSV,
        FIT,
    }

    /// <summary> Web services a ride can be uploaded to </summary>
    public enum WEB_NAME
    {
        STRAVA,
        TRAININGPEAKS,
    }

    /// <summary> Units shown to the user </summary>
    public enum METRIC_SYSTEM
    {
        INTERNATIONAL,
        US_METRICS,
        METRIC_SYSTEM_MKS,
    }

    /// <summary> Kinds of data panel </summary>
    public enum CNTRL_PANEL_TYPE
    {
        VALUE,
        VALUE2,
        TIME,
        GRAPH_BAR,
        GRAPH_LINEAR,
        GRAPH_T360,
        IMAGEBUTTON,
    }

    /// <summary> Orientation of a data page </summary>
    public enum PAGE_ORIENTATION
    {
        UNKNOWN,
        VERTICAL,
        HORIZONTAL,
    }

    /// <summary> How long a toast message stays </summary>
    public enum TOAST_LENGTH
    {
        SHORT,
        LONG,
    }

    /// <summary> Background of a toast message </summary>
    public enum TOAST_COLOR
    {
        DEFAULT,
    }
}
