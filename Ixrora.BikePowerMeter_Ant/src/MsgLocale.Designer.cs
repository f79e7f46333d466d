namespace Ixrora.BikePowerMeter_Ant {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class MsgLocale {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MsgLocale() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ixrora.BikePowerMeter_Ant.MsgLocale", typeof(MsgLocale).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string error_invalid_field_from_device {
            get {
                return ResourceManager.GetString("error_invalid_field_from_device", resourceCulture);
            }
        }
        internal static string error_invalid_field_in_fw_file {
            get {
                return ResourceManager.GetString("error_invalid_field_in_fw_file", resourceCulture);
            }
        }
        internal static string error_invalid_parameter {
            get {
                return ResourceManager.GetString("error_invalid_parameter", resourceCulture);
            }
        }
        internal static string error_msg_failed {
            get {
                return ResourceManager.GetString("error_msg_failed", resourceCulture);
            }
        }
        internal static string error_not_received_after_last_burst {
            get {
                return ResourceManager.GetString("error_not_received_after_last_burst", resourceCulture);
            }
        }
        internal static string error_not_received_after_reset_commands {
            get {
                return ResourceManager.GetString("error_not_received_after_reset_commands", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Download_mode_detected {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Download_mode_detected", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Entering_into_download_mode {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Entering_into_download_mode", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Error_returned_from_device {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Error_returned_from_device", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Failed {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Failed", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Final_reset {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Final_reset", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Final_reset_abort_loading {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Final_reset_abort_loading", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Firmware_loading_error {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Firmware_loading_error", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Firmware_loading_result {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Firmware_loading_result", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Loading_Block_0 {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Loading_Block_0", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Loading_Block_n {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Loading_Block_n", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Ok {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Ok", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Retry_firmware_loding {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Retry_firmware_loding", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Waiting_for_device_identification {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeter_FwLoadProgressEvents_AddLog_Waiting_for_device_identification", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeter_FwLoadProgressEvents_SetRetryMsg {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeter_FwLoadProgressEvents_SetRetryMsg", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeterException_ANT_MSG_Invalid_payload {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeterException_ANT_MSG_Invalid_payload", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeterException_Failure_during_file_transfer {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeterException_Failure_during_file_transfer", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeterException_Failure_sending_message_to_device {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeterException_Failure_sending_message_to_device", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeterException_Fast_rate_is_not_a_multiple_of_Slow_rate {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeterException_Fast_rate_is_not_a_multiple_of_Slow_rate", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeterException_Not_Connected_to_Power_Meter {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeterException_Not_Connected_to_Power_Meter", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeterFwLoadSwVersionException_equal_fw_revision {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeterFwLoadSwVersionException_equal_fw_revision", resourceCulture);
            }
        }
        internal static string IxroraBikePowerMeterFwLoadSwVersionException_older_fw_revision {
            get {
                return ResourceManager.GetString("IxroraBikePowerMeterFwLoadSwVersionException_older_fw_revision", resourceCulture);
            }
        }
    }
}
