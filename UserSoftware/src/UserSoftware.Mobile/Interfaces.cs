using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace UserSoftware
{
    /// <summary> A data panel of a ride page </summary>
    public interface Icntrl_panel
    {
        ID_PARAM_NAME ParamName { get; set; }
        ID_PARAM_UNIT ParamUnit { get; set; }
        Color? PanelColor { set; }
        IParamValueStringConversion ParamValueStringConversion { set; }
        CParamValue ParamValue { set; }
        CNTRL_PANEL_TYPE PanelType { get; }
        object CustomTag { get; set; }
        bool UpdateFontPanel { get; set; }
        event EventHandler PanelClicked;
    }

    /// <summary> A device whose measurements the recording task reads </summary>
    public interface IDeviceMeas
    {
        DEVICE_NAME DeviceName { get; }
        RECORDING_TASK_STATUS DeviceStatus { get; set; }
        bool IsDeviceOnFail { get; set; }
        DateTime? LastMsgReceived { get; }
    }

    /// <summary> A set of parameters calculated from the devices into the measurement buffer </summary>
    public interface ICalculatedMeas
    {
        void Calculate();
        void Lap();
    }

    /// <summary> A recording file written on each recording event </summary>
    public interface IRecordingFile_SaveEvents
    {
        string FileName { get; }
        RECORDING_FILE_TYPE FileType { get; }
        Meas_Buffer Footer_MeasBuffer_si { get; }
        void CloseFile();
        void SaveMeasurements(RECORDING_FILE_EVENT file_event, Meas_Buffer meas_buffer_si, Meas_Buffer meas_buffer_user);
    }

    /// <summary> Shows a parameter value as text </summary>
    public interface IParamValueStringConversion
    {
        string ToString(CParamValue param_value, int value_inx = 1);
        string GetNoValue();
    }

    /// <summary> A web service a ride file can be uploaded to </summary>
    public interface IWebUpload
    {
        WEB_NAME WebName { get; }
        string WebNameString { get; }
        string WebNameImage { get; }
        Task<bool> IsWebAvailable();
        Task<bool> IsUserLoginValid();
        Task<bool> Deauthorization();
        Task<bool> CfgUserLogin(NavigationPage navigation_page);
        Task<bool> UploadFile(string file_name, byte[] data = null);
    }

    /// <summary> A menu page whose buttons can be rebuilt </summary>
    public interface IChangeMenuButton
    {
        bool ChangeMenuButton { get; set; }
    }

    /// <summary> Platform renderer of toast messages </summary>
    public interface IToastRenderer
    {
        void Show(string text, TOAST_LENGTH length = TOAST_LENGTH.SHORT);
        void Show(string text, TOAST_LENGTH length, TOAST_COLOR bgcolor);
    }

    /// <summary> Platform switch that keeps the screen on during a recording </summary>
    public interface IScreenAlwaysOn
    {
        void Enable();
        void Disable();
    }
}
