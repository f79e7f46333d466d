using System.Linq;

namespace Ixrora.HeartRateMeter_Interfaces
{
    //logging output
    public delegate void dLog(string msg); 

    /// <summary>
    /// Raised for each decoded measurement packet.
    /// </summary>
    public delegate void dHeartRateMsg(HEART_RATE_MSG msg);

    //on successful connect
    public delegate void dConnect();

    //on disconnect
    //signal_lost == true -> connection lost -> reason bluetooth device turned off
    public delegate void dDisconnect(bool signal_lost);

	/// <summary>
	/// Client contract for one chest strap connection; connection state is reported through events
	/// and IsConnected.
	/// </summary>
	public interface IIxroraHeartRateMeter
	{
        //log event
        event dLog ev_log;

        //msg event
		event dHeartRateMsg ev_hr_msg;

        //connect event
        event dConnect ev_connect;

        //disconnect
        event dDisconnect ev_disconnect;

        //last hr msg received
        HEART_RATE_MSG LastMsg { get; }

        //disconnect from current heart rate belt
        void Disconnect();

        //connection state
        bool IsConnected();
    }
}
