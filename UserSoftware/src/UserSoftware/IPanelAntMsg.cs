/*
 * Declares callbacks for handling ANT messages, refreshing data, and reacting to connection
 * changes.
 */
using Ixrora.BikePowerMeter_Interfaces;
using System.Windows.Forms;
 
 
namespace UserSoftware
{
    interface IPanelAntMsg
    {
        void IPanelAntMsg_AntMsgHandler(ANT_MSG msg);
        void IPanelAntMsg_UpdateData();
        void IPanelAntMsg_AntConnected();
        void IPanelAntMsg_AntDisconnected(bool signal_lost);
    }
}
