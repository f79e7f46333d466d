// The texts that CPolarGraph and CCalibrationMgr show, in English.
namespace Support
{
    /// <summary>
    /// Error texts first, then the Module and Angle labels for the polar graph tracker text.
    /// </summary>
    internal static class SupportMsgLocale
    {
        internal const string error_class_not_initialized = "Specific class was not initialized yet.";
        internal const string error_value_not_found = "Searched value was not found.";
        internal const string error_duplicate_id = "Duplicate id detected.";
        internal const string CPolarGraph_TrackerFormatString_Module = "Module";
        internal const string CPolarGraph_TrackerFormatString_Angle = "Angle";
    }
}
