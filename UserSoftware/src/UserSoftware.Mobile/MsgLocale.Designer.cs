//------------------------------------------------------------------------------
// The mobile app's strings (MsgLocale.resx, base name UserSoftware.MsgLocale). Other cultures fall
// back to these English texts.
//------------------------------------------------------------------------------

namespace UserSoftware
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings.
    /// </summary>
    internal class MsgLocale
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal MsgLocale()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new ResourceManager("UserSoftware.MsgLocale", typeof(MsgLocale).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all resource lookups using
        /// this strongly typed resource class.
        /// </summary>
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Looks up a localized string similar to Auto pause
        /// </summary>
        internal static string TITLE_AUTO_PAUSE_SETUP
        {
            get { return ResourceManager.GetString("TITLE_AUTO_PAUSE_SETUP", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Basic training
        /// </summary>
        internal static string TITLE_BASIC_TRAINING
        {
            get { return ResourceManager.GetString("TITLE_BASIC_TRAINING", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to History
        /// </summary>
        internal static string TITLE_HISTORY
        {
            get { return ResourceManager.GetString("TITLE_HISTORY", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Language
        /// </summary>
        internal static string TITLE_LANGUAGE
        {
            get { return ResourceManager.GetString("TITLE_LANGUAGE", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Metrics
        /// </summary>
        internal static string TITLE_METRICS
        {
            get { return ResourceManager.GetString("TITLE_METRICS", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Ride
        /// </summary>
        internal static string TITLE_RIDE
        {
            get { return ResourceManager.GetString("TITLE_RIDE", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Data field
        /// </summary>
        internal static string TITLE_RIDE_DATA_FIELD
        {
            get { return ResourceManager.GetString("TITLE_RIDE_DATA_FIELD", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Start
        /// </summary>
        internal static string TITLE_RIDE_START
        {
            get { return ResourceManager.GetString("TITLE_RIDE_START", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Select a sensor
        /// </summary>
        internal static string TITLE_SENSORS_SELECTION
        {
            get { return ResourceManager.GetString("TITLE_SENSORS_SELECTION", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Sensors
        /// </summary>
        internal static string TITLE_SENSORS_SETUP
        {
            get { return ResourceManager.GetString("TITLE_SENSORS_SETUP", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Service
        /// </summary>
        internal static string TITLE_SERVICE
        {
            get { return ResourceManager.GetString("TITLE_SERVICE", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Sharing data
        /// </summary>
        internal static string TITLE_SHARING_DATA
        {
            get { return ResourceManager.GetString("TITLE_SHARING_DATA", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Software info
        /// </summary>
        internal static string TITLE_SOFTWARE_INFO
        {
            get { return ResourceManager.GetString("TITLE_SOFTWARE_INFO", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to System
        /// </summary>
        internal static string TITLE_SYSTEM
        {
            get { return ResourceManager.GetString("TITLE_SYSTEM", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Torque 360
        /// </summary>
        internal static string TITLE_TORQUE_360
        {
            get { return ResourceManager.GetString("TITLE_TORQUE_360", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Training pages
        /// </summary>
        internal static string TITLE_TRAINING_PAGES_SETUP
        {
            get { return ResourceManager.GetString("TITLE_TRAINING_PAGES_SETUP", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Training summary
        /// </summary>
        internal static string TITLE_TRAINING_SUMMARY
        {
            get { return ResourceManager.GetString("TITLE_TRAINING_SUMMARY", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to User profile
        /// </summary>
        internal static string TITLE_USER_PROFILE
        {
            get { return ResourceManager.GetString("TITLE_USER_PROFILE", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Critical
        /// </summary>
        internal static string battery_status_Critical
        {
            get { return ResourceManager.GetString("battery_status_Critical", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Good
        /// </summary>
        internal static string battery_status_Good
        {
            get { return ResourceManager.GetString("battery_status_Good", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Low
        /// </summary>
        internal static string battery_status_Low
        {
            get { return ResourceManager.GetString("battery_status_Low", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to New
        /// </summary>
        internal static string battery_status_New
        {
            get { return ResourceManager.GetString("battery_status_New", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to OK
        /// </summary>
        internal static string battery_status_Ok
        {
            get { return ResourceManager.GetString("battery_status_Ok", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Add
        /// </summary>
        internal static string btn_Add
        {
            get { return ResourceManager.GetString("btn_Add", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Cancel
        /// </summary>
        internal static string btn_Cancel
        {
            get { return ResourceManager.GetString("btn_Cancel", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Continue
        /// </summary>
        internal static string btn_Continue
        {
            get { return ResourceManager.GetString("btn_Continue", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Exit
        /// </summary>
        internal static string btn_Exit
        {
            get { return ResourceManager.GetString("btn_Exit", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Lap
        /// </summary>
        internal static string btn_Lap
        {
            get { return ResourceManager.GetString("btn_Lap", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to No
        /// </summary>
        internal static string btn_No
        {
            get { return ResourceManager.GetString("btn_No", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to OK
        /// </summary>
        internal static string btn_OK
        {
            get { return ResourceManager.GetString("btn_OK", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Pause
        /// </summary>
        internal static string btn_Pause
        {
            get { return ResourceManager.GetString("btn_Pause", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Settings
        /// </summary>
        internal static string btn_Settings
        {
            get { return ResourceManager.GetString("btn_Settings", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Start
        /// </summary>
        internal static string btn_StartSaving
        {
            get { return ResourceManager.GetString("btn_StartSaving", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Yes
        /// </summary>
        internal static string btn_Yes
        {
            get { return ResourceManager.GetString("btn_Yes", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to The class has not been initialized:
        /// </summary>
        internal static string error_class_not_initialized
        {
            get { return ResourceManager.GetString("error_class_not_initialized", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Duplicate id:
        /// </summary>
        internal static string error_duplicate_id
        {
            get { return ResourceManager.GetString("error_duplicate_id", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to No heart rate sensor was found.
        /// </summary>
        internal static string error_heart_rate_sensor_not_found
        {
            get { return ResourceManager.GetString("error_heart_rate_sensor_not_found", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to No power meter was found.
        /// </summary>
        internal static string error_rotor_power_sensor_not_found
        {
            get { return ResourceManager.GetString("error_rotor_power_sensor_not_found", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to The command could not be sent to the sensor.
        /// </summary>
        internal static string error_sendig_command
        {
            get { return ResourceManager.GetString("error_sendig_command", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to The sensor was not found.
        /// </summary>
        internal static string error_sensor_not_found
        {
            get { return ResourceManager.GetString("error_sensor_not_found", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Unable to read the identification data of {0}.
        /// </summary>
        internal static string error_unable_get_id_data
        {
            get { return ResourceManager.GetString("error_unable_get_id_data", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Unexpected error.
        /// </summary>
        internal static string error_unexpected
        {
            get { return ResourceManager.GetString("error_unexpected", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to You are not logged in to {0}.
        /// </summary>
        internal static string error_user_not_logged_in
        {
            get { return ResourceManager.GetString("error_user_not_logged_in", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to The value is not valid.
        /// </summary>
        internal static string error_value_invalid
        {
            get { return ResourceManager.GetString("error_value_invalid", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Value not found:
        /// </summary>
        internal static string error_value_not_found
        {
            get { return ResourceManager.GetString("error_value_not_found", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to The value is out of range.
        /// </summary>
        internal static string error_value_out_of_range
        {
            get { return ResourceManager.GetString("error_value_out_of_range", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to {0} is not available. Check the Internet connection.
        /// </summary>
        internal static string error_webserver_not_available
        {
            get { return ResourceManager.GetString("error_webserver_not_available", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Auto pause
        /// </summary>
        internal static string frm_auto_pause_setup_value_auto_pause_enabled
        {
            get { return ResourceManager.GetString("frm_auto_pause_setup_value_auto_pause_enabled", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to GPS
        /// </summary>
        internal static string frm_generic_recording_task_device_gps
        {
            get { return ResourceManager.GetString("frm_generic_recording_task_device_gps", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to HR
        /// </summary>
        internal static string frm_generic_recording_task_device_hr
        {
            get { return ResourceManager.GetString("frm_generic_recording_task_device_hr", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to PWR
        /// </summary>
        internal static string frm_generic_recording_task_device_pwr
        {
            get { return ResourceManager.GetString("frm_generic_recording_task_device_pwr", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Stopping the training...
        /// </summary>
        internal static string frm_generic_recording_task_stop_question_wait
        {
            get { return ResourceManager.GetString("frm_generic_recording_task_stop_question_wait", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Do you want to stop the training?
        /// </summary>
        internal static string frm_generic_recording_task_stop_training_question
        {
            get { return ResourceManager.GetString("frm_generic_recording_task_stop_training_question", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Delete
        /// </summary>
        internal static string frm_history_OnListViewItemClicked_menu_delete
        {
            get { return ResourceManager.GetString("frm_history_OnListViewItemClicked_menu_delete", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Training summary
        /// </summary>
        internal static string frm_history_OnListViewItemClicked_menu_view_training_summary
        {
            get { return ResourceManager.GetString("frm_history_OnListViewItemClicked_menu_view_training_summary", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Share with
        /// </summary>
        internal static string frm_history_ShowMenuWebUpload_menu
        {
            get { return ResourceManager.GetString("frm_history_ShowMenuWebUpload_menu", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to The training could not be uploaded to {0}.
        /// </summary>
        internal static string frm_history_WebUpload_datafile_not_uploaded
        {
            get { return ResourceManager.GetString("frm_history_WebUpload_datafile_not_uploaded", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to The training has been uploaded to {0}.
        /// </summary>
        internal static string frm_history_WebUpload_datafile_uploaded
        {
            get { return ResourceManager.GetString("frm_history_WebUpload_datafile_uploaded", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Uploading the training to {0}...
        /// </summary>
        internal static string frm_history_WebUpload_upload_file
        {
            get { return ResourceManager.GetString("frm_history_WebUpload_upload_file", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to There are no recorded trainings.
        /// </summary>
        internal static string frm_history_waning_no_history
        {
            get { return ResourceManager.GetString("frm_history_waning_no_history", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to International system (km, kg)
        /// </summary>
        internal static string frm_metrics_metric_international_system
        {
            get { return ResourceManager.GetString("frm_metrics_metric_international_system", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to US units (mi, lb)
        /// </summary>
        internal static string frm_metrics_metric_us_metrics
        {
            get { return ResourceManager.GetString("frm_metrics_metric_us_metrics", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to No training page has data fields to show. Set them up in Ride - Data field.
        /// </summary>
        internal static string frm_ride_recording_warning_no_param_to_display
        {
            get { return ResourceManager.GetString("frm_ride_recording_warning_no_param_to_display", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Calibration
        /// </summary>
        internal static string frm_sensors_setup_Calibrate_calibration_question_caption
        {
            get { return ResourceManager.GetString("frm_sensors_setup_Calibrate_calibration_question_caption", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Put the cranks in vertical position and do not touch the pedals.{0}Press OK t...
        /// </summary>
        internal static string frm_sensors_setup_Calibrate_calibration_question_msg
        {
            get { return ResourceManager.GetString("frm_sensors_setup_Calibrate_calibration_question_msg", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to The first step of the calibration failed.
        /// </summary>
        internal static string frm_sensors_setup_Calibrate_error_first_calibration_step
        {
            get { return ResourceManager.GetString("frm_sensors_setup_Calibrate_error_first_calibration_step", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to The current calibration could not be read.
        /// </summary>
        internal static string frm_sensors_setup_Calibrate_error_reading_current_calibration
        {
            get { return ResourceManager.GetString("frm_sensors_setup_Calibrate_error_reading_current_calibration", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to The second step of the calibration failed.
        /// </summary>
        internal static string frm_sensors_setup_Calibrate_error_second_calibration_step
        {
            get { return ResourceManager.GetString("frm_sensors_setup_Calibrate_error_second_calibration_step", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Calibration done.{0}Previous value: {1}{0}New value: {2}
        /// </summary>
        internal static string frm_sensors_setup_Calibrate_final_result
        {
            get { return ResourceManager.GetString("frm_sensors_setup_Calibrate_final_result", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Calibrating...
        /// </summary>
        internal static string frm_sensors_setup_Calibrate_wait_for_calibration_command
        {
            get { return ResourceManager.GetString("frm_sensors_setup_Calibrate_wait_for_calibration_command", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Reading the current calibration...
        /// </summary>
        internal static string frm_sensors_setup_Calibrate_wait_for_calibration_value
        {
            get { return ResourceManager.GetString("frm_sensors_setup_Calibrate_wait_for_calibration_value", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Heart rate sensors
        /// </summary>
        internal static string frm_sensors_setup_FieldGroup_heart_rate
        {
            get { return ResourceManager.GetString("frm_sensors_setup_FieldGroup_heart_rate", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Power meters
        /// </summary>
        internal static string frm_sensors_setup_FieldGroup_rotor_power_sensor
        {
            get { return ResourceManager.GetString("frm_sensors_setup_FieldGroup_rotor_power_sensor", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Name
        /// </summary>
        internal static string frm_sensors_setup_Field_Name
        {
            get { return ResourceManager.GetString("frm_sensors_setup_Field_Name", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Battery
        /// </summary>
        internal static string frm_sensors_setup_GetIdData_FieldGroup_batteryid
        {
            get { return ResourceManager.GetString("frm_sensors_setup_GetIdData_FieldGroup_batteryid", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Manufacturer
        /// </summary>
        internal static string frm_sensors_setup_GetIdData_FieldGroup_manid
        {
            get { return ResourceManager.GetString("frm_sensors_setup_GetIdData_FieldGroup_manid", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Product
        /// </summary>
        internal static string frm_sensors_setup_GetIdData_FieldGroup_productid
        {
            get { return ResourceManager.GetString("frm_sensors_setup_GetIdData_FieldGroup_productid", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Battery status
        /// </summary>
        internal static string frm_sensors_setup_GetIdData_Field_battery_status
        {
            get { return ResourceManager.GetString("frm_sensors_setup_GetIdData_Field_battery_status", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Estimated battery life
        /// </summary>
        internal static string frm_sensors_setup_GetIdData_Field_estimated_battery
        {
            get { return ResourceManager.GetString("frm_sensors_setup_GetIdData_Field_estimated_battery", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Firmware revision
        /// </summary>
        internal static string frm_sensors_setup_GetIdData_Field_firmware_revision
        {
            get { return ResourceManager.GetString("frm_sensors_setup_GetIdData_Field_firmware_revision", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Hardware revision
        /// </summary>
        internal static string frm_sensors_setup_GetIdData_Field_hw_revision
        {
            get { return ResourceManager.GetString("frm_sensors_setup_GetIdData_Field_hw_revision", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Manufacturer
        /// </summary>
        internal static string frm_sensors_setup_GetIdData_Field_manufacturer
        {
            get { return ResourceManager.GetString("frm_sensors_setup_GetIdData_Field_manufacturer", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Model number
        /// </summary>
        internal static string frm_sensors_setup_GetIdData_Field_model_number
        {
            get { return ResourceManager.GetString("frm_sensors_setup_GetIdData_Field_model_number", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Serial number
        /// </summary>
        internal static string frm_sensors_setup_GetIdData_Field_serial_number
        {
            get { return ResourceManager.GetString("frm_sensors_setup_GetIdData_Field_serial_number", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to No identification data was received.
        /// </summary>
        internal static string frm_sensors_setup_GetIdData_err_not_id_data_received
        {
            get { return ResourceManager.GetString("frm_sensors_setup_GetIdData_err_not_id_data_received", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Reading the identification data...
        /// </summary>
        internal static string frm_sensors_setup_GetIdData_wait_for_id_data
        {
            get { return ResourceManager.GetString("frm_sensors_setup_GetIdData_wait_for_id_data", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Calibrate
        /// </summary>
        internal static string frm_sensors_setup_OnListViewItemClicked_menu_calibrate
        {
            get { return ResourceManager.GetString("frm_sensors_setup_OnListViewItemClicked_menu_calibrate", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Delete
        /// </summary>
        internal static string frm_sensors_setup_OnListViewItemClicked_menu_delete
        {
            get { return ResourceManager.GetString("frm_sensors_setup_OnListViewItemClicked_menu_delete", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to ID data
        /// </summary>
        internal static string frm_sensors_setup_OnListViewItemClicked_menu_get_id_data
        {
            get { return ResourceManager.GetString("frm_sensors_setup_OnListViewItemClicked_menu_get_id_data", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Rename
        /// </summary>
        internal static string frm_sensors_setup_OnListViewItemClicked_menu_rename
        {
            get { return ResourceManager.GetString("frm_sensors_setup_OnListViewItemClicked_menu_rename", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to {0}
        /// </summary>
        internal static string frm_sensors_setup_btn_add_Clicked_default_sensor_name
        {
            get { return ResourceManager.GetString("frm_sensors_setup_btn_add_Clicked_default_sensor_name", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to No new sensor was found.
        /// </summary>
        internal static string frm_sensors_setup_btn_add_Clicked_error_not_new_sensor
        {
            get { return ResourceManager.GetString("frm_sensors_setup_btn_add_Clicked_error_not_new_sensor", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Sensors found
        /// </summary>
        internal static string frm_sensors_setup_btn_add_Clicked_menu_title
        {
            get { return ResourceManager.GetString("frm_sensors_setup_btn_add_Clicked_menu_title", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Searching for sensors...
        /// </summary>
        internal static string frm_sensors_setup_btn_add_Clicked_wait_for_searching_sensor
        {
            get { return ResourceManager.GetString("frm_sensors_setup_btn_add_Clicked_wait_for_searching_sensor", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to There are no sensors. Press Add to search for them.
        /// </summary>
        internal static string frm_sensors_setup_waning_no_sensors
        {
            get { return ResourceManager.GetString("frm_sensors_setup_waning_no_sensors", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to You are logged in to {0}.
        /// </summary>
        internal static string frm_sharing_data_user_logged_in
        {
            get { return ResourceManager.GetString("frm_sharing_data_user_logged_in", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Hardware
        /// </summary>
        internal static string frm_software_info_FieldGroup_hardware_id
        {
            get { return ResourceManager.GetString("frm_software_info_FieldGroup_hardware_id", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Open source components
        /// </summary>
        internal static string frm_software_info_FieldGroup_open_source_components
        {
            get { return ResourceManager.GetString("frm_software_info_FieldGroup_open_source_components", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Software
        /// </summary>
        internal static string frm_software_info_FieldGroup_software_id
        {
            get { return ResourceManager.GetString("frm_software_info_FieldGroup_software_id", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Barometer
        /// </summary>
        internal static string frm_software_info_Field_barometer
        {
            get { return ResourceManager.GetString("frm_software_info_Field_barometer", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Bluetooth
        /// </summary>
        internal static string frm_software_info_Field_bluetooth
        {
            get { return ResourceManager.GetString("frm_software_info_Field_bluetooth", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to GPS
        /// </summary>
        internal static string frm_software_info_Field_gps
        {
            get { return ResourceManager.GetString("frm_software_info_Field_gps", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Copyright
        /// </summary>
        internal static string frm_software_info_Field_product_copyright
        {
            get { return ResourceManager.GetString("frm_software_info_Field_product_copyright", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Product
        /// </summary>
        internal static string frm_software_info_Field_product_name
        {
            get { return ResourceManager.GetString("frm_software_info_Field_product_name", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Version
        /// </summary>
        internal static string frm_software_info_Field_product_version
        {
            get { return ResourceManager.GetString("frm_software_info_Field_product_version", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Disclaimer
        /// </summary>
        internal static string frm_software_info_Field_software_disclaimer
        {
            get { return ResourceManager.GetString("frm_software_info_Field_software_disclaimer", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to This software is provided as is, without warranty of any kind.
        /// </summary>
        internal static string frm_software_info_Field_software_disclaimer_value
        {
            get { return ResourceManager.GetString("frm_software_info_Field_software_disclaimer_value", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Available: {0}
        /// </summary>
        internal static string frm_software_info_is_available
        {
            get { return ResourceManager.GetString("frm_software_info_is_available", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Enabled: {0}
        /// </summary>
        internal static string frm_software_info_is_enabled
        {
            get { return ResourceManager.GetString("frm_software_info_is_enabled", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Select a group
        /// </summary>
        internal static string frm_training_page_setup_PanelClicked_select_param_group_name
        {
            get { return ResourceManager.GetString("frm_training_page_setup_PanelClicked_select_param_group_name", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Select a field
        /// </summary>
        internal static string frm_training_page_setup_PanelClicked_select_param_name
        {
            get { return ResourceManager.GetString("frm_training_page_setup_PanelClicked_select_param_name", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Number of fields
        /// </summary>
        internal static string frm_training_page_setup_btn_settings_Clicked_menu_title
        {
            get { return ResourceManager.GetString("frm_training_page_setup_btn_settings_Clicked_menu_title", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Page {0}
        /// </summary>
        internal static string frm_training_page_setup_page_name
        {
            get { return ResourceManager.GetString("frm_training_page_setup_page_name", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Delete page
        /// </summary>
        internal static string frm_training_pages_setup_OnListViewItemClicked_menu_delete_page
        {
            get { return ResourceManager.GetString("frm_training_pages_setup_OnListViewItemClicked_menu_delete_page", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit page
        /// </summary>
        internal static string frm_training_pages_setup_OnListViewItemClicked_menu_edit_page
        {
            get { return ResourceManager.GetString("frm_training_pages_setup_OnListViewItemClicked_menu_edit_page", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Renaming the pages...
        /// </summary>
        internal static string frm_training_pages_setup_OnListViewItemClicked_wait_renamig_pages
        {
            get { return ResourceManager.GetString("frm_training_pages_setup_OnListViewItemClicked_wait_renamig_pages", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to There are no training pages. Press Add to create one.
        /// </summary>
        internal static string frm_training_pages_setup_waning_no_pages
        {
            get { return ResourceManager.GetString("frm_training_pages_setup_waning_no_pages", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to References
        /// </summary>
        internal static string frm_training_zones_FieldGroup_References
        {
            get { return ResourceManager.GetString("frm_training_zones_FieldGroup_References", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Zones
        /// </summary>
        internal static string frm_training_zones_FieldGroup_Zones
        {
            get { return ResourceManager.GetString("frm_training_zones_FieldGroup_Zones", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Zone {0}
        /// </summary>
        internal static string frm_training_zones_Field_Zone
        {
            get { return ResourceManager.GetString("frm_training_zones_Field_Zone", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to maximum value
        /// </summary>
        internal static string frm_training_zones_edit_zone_max_value
        {
            get { return ResourceManager.GetString("frm_training_zones_edit_zone_max_value", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to minimum value
        /// </summary>
        internal static string frm_training_zones_edit_zone_min_value
        {
            get { return ResourceManager.GetString("frm_training_zones_edit_zone_min_value", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Personal information
        /// </summary>
        internal static string frm_user_profile_FieldGroup_Personal_Info
        {
            get { return ResourceManager.GetString("frm_user_profile_FieldGroup_Personal_Info", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Training values
        /// </summary>
        internal static string frm_user_profile_FieldGroup_Training_Values
        {
            get { return ResourceManager.GetString("frm_user_profile_FieldGroup_Training_Values", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Training zones
        /// </summary>
        internal static string frm_user_profile_FieldGroup_Training_Zones
        {
            get { return ResourceManager.GetString("frm_user_profile_FieldGroup_Training_Zones", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to FTP
        /// </summary>
        internal static string frm_user_profile_Field_FTP
        {
            get { return ResourceManager.GetString("frm_user_profile_Field_FTP", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Heart rate zones
        /// </summary>
        internal static string frm_user_profile_Field_Heart_Rate_Zones
        {
            get { return ResourceManager.GetString("frm_user_profile_Field_Heart_Rate_Zones", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Maximum heart rate
        /// </summary>
        internal static string frm_user_profile_Field_Maximum_Heart_Rate
        {
            get { return ResourceManager.GetString("frm_user_profile_Field_Maximum_Heart_Rate", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Power zones
        /// </summary>
        internal static string frm_user_profile_Field_Power_Zones
        {
            get { return ResourceManager.GetString("frm_user_profile_Field_Power_Zones", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Resting heart rate
        /// </summary>
        internal static string frm_user_profile_Field_Resting_Pulses
        {
            get { return ResourceManager.GetString("frm_user_profile_Field_Resting_Pulses", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Name
        /// </summary>
        internal static string frm_user_profile_Field_User_Name
        {
            get { return ResourceManager.GetString("frm_user_profile_Field_User_Name", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Weight
        /// </summary>
        internal static string frm_user_profile_Field_Weight
        {
            get { return ResourceManager.GetString("frm_user_profile_Field_Weight", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to {"long_messages":[{"id":"android_warning_ride","title":"Recording with the sc...
        /// </summary>
        internal static string long_messages_translation
        {
            get { return ResourceManager.GetString("long_messages_translation", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Validating the user of {0}...
        /// </summary>
        internal static string popup_activity_message_validating_user
        {
            get { return ResourceManager.GetString("popup_activity_message_validating_user", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Information
        /// </summary>
        internal static string popup_caption_info
        {
            get { return ResourceManager.GetString("popup_caption_info", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Input
        /// </summary>
        internal static string popup_caption_input
        {
            get { return ResourceManager.GetString("popup_caption_input", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Question
        /// </summary>
        internal static string popup_caption_question
        {
            get { return ResourceManager.GetString("popup_caption_question", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Please wait
        /// </summary>
        internal static string popup_caption_wait
        {
            get { return ResourceManager.GetString("popup_caption_wait", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Warning
        /// </summary>
        internal static string popup_caption_warning
        {
            get { return ResourceManager.GetString("popup_caption_warning", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Do you want to delete {0}?
        /// </summary>
        internal static string popup_message_confirm_delete
        {
            get { return ResourceManager.GetString("popup_message_confirm_delete", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Show this message again
        /// </summary>
        internal static string popup_message_display_this_again
        {
            get { return ResourceManager.GetString("popup_message_display_this_again", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Enter a value for {0}
        /// </summary>
        internal static string popup_message_input_value
        {
            get { return ResourceManager.GetString("popup_message_input_value", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Basic training
        /// </summary>
        internal static string recording_mode_basic_training
        {
            get { return ResourceManager.GetString("recording_mode_basic_training", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Ride
        /// </summary>
        internal static string recording_mode_ride
        {
            get { return ResourceManager.GetString("recording_mode_ride", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to Torque 360
        /// </summary>
        internal static string recording_mode_torque_360
        {
            get { return ResourceManager.GetString("recording_mode_torque_360", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to hours
        /// </summary>
        internal static string unit_time_hours
        {
            get { return ResourceManager.GetString("unit_time_hours", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to no
        /// </summary>
        internal static string value_bool_no
        {
            get { return ResourceManager.GetString("value_bool_no", resourceCulture); }
        }

        /// <summary>
        /// Looks up a localized string similar to yes
        /// </summary>
        internal static string value_bool_yes
        {
            get { return ResourceManager.GetString("value_bool_yes", resourceCulture); }
        }
    }
}
