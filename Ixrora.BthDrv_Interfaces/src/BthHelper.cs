/*
 * Turns Bluetooth GATT service and characteristic UUIDs into readable names and defines the event
 * payloads that devices raise. The string constants are parsed once into Guid keys by the static
 * constructor. It fills a local dictionary and only then publishes it to the static field that
 * BthGuidToString reads. Any Guid not listed comes back as "Unknown". The three EventArgs classes
 * have empty constructors and public fields that the raiser fills in afterwards. They carry a
 * device, a disconnect flag, or a characteristic with its received bytes and a timestamp.
 */
using System;
using System.Collections.Generic;

namespace Ixrora.BthDrv_Interfaces
{
    public class BthHelper
    {
        /// <summary>
        /// The standard entries all share the Bluetooth base UUID tail -0000-1000-8000-00805f9b34fb
        /// and differ only in the first group. Every string here must stay parseable by new Guid,
        /// because the static constructor parses each one and a bad value stops the whole type from
        /// initialising.
        /// </summary>
        public const string SERVICE_UUID_Generic_Access = "00001800-0000-1000-8000-00805f9b34fb";
        public const string SERVICE_UUID_Generic_Attribute = "00001801-0000-1000-8000-00805f9b34fb";
        public const string SERVICE_UUID_Device_Information = "0000180a-0000-1000-8000-00805f9b34fb";
        public const string SERVICE_UUID_Battery_Service = "0000180f-0000-1000-8000-00805f9b34fb";
        public const string SERVICE_UUID_Heart_Rate = "0000180d-0000-1000-8000-00805f9b34fb";
        public const string SERVICE_UUID_Cycling_Power = "00001818-0000-1000-8000-00805f9b34fb";
        /// <summary>
        /// This one and the four custom characteristic UUIDs below do not use the Bluetooth base.
        /// The four characteristics share this service's last four groups and differ only in their
        /// first group.
        /// </summary>
        public const string SERVICE_UUID_Ixrora_Custom_Ant = "7943a894-e209-47d5-8061-ecf31eedd632";

        public const string CHARACTERISTIC_UUID_Device_Name = "00002a00-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_Appearance = "00002a01-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_Peripheral_Privacy_Flag = "00002a02-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_Reconnection_Address = "00002a03-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_Peripheral_Preferred_Connection_Parameters = "00002a04-0000-1000-8000-00805f9b34fb";

        public const string CHARACTERISTIC_UUID_Manufacturer_Name_String = "00002a29-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_Model_Number_String = "00002a24-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_Serial_Number_String = "00002a25-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_Hardware_Revision_String = "00002a27-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_Firmware_Revision_String = "00002a26-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_Software_Revision_String = "00002a28-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_System_ID = "00002a23-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_IEEE_11073_20601_Regulatory_Certification_Data_List = "00002a2a-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_PnP_ID = "00002a50-0000-1000-8000-00805f9b34fb";

        public const string CHARACTERISTIC_UUID_Battery_Level = "00002a19-0000-1000-8000-00805f9b34fb";        

        public const string CHARACTERISTIC_UUID_Heart_Rate_Measurement = "00002a37-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_Body_Sensor_Location = "00002a38-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_Heart_Rate_Control_Point = "00002a39-0000-1000-8000-00805f9b34fb";

        public const string CHARACTERISTIC_UUID_Cycling_Power_Measurement = "00002a63-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_Cycling_Power_Feature = "00002a65-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_Sensor_Location = "00002a5d-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_Cycling_Power_Vector = "00002a64-0000-1000-8000-00805f9b34fb";
        public const string CHARACTERISTIC_UUID_Cycling_Power_Control_Point = "00002a66-0000-1000-8000-00805f9b34fb";

        public const string CHARACTERISTIC_UUID_Ixrora_Custom_Ant_Characteristic_1 = "7943ff01-e209-47d5-8061-ecf31eedd632";
        public const string CHARACTERISTIC_UUID_Ixrora_Custom_Ant_Characteristic_2 = "7943ff02-e209-47d5-8061-ecf31eedd632";
        public const string CHARACTERISTIC_UUID_Ixrora_Custom_Ant_Characteristic_3 = "7943ff03-e209-47d5-8061-ecf31eedd632";
        public const string CHARACTERISTIC_UUID_Ixrora_Custom_Ant_Characteristic_4 = "7943ff04-e209-47d5-8061-ecf31eedd632";

        /// <summary>
        /// Keyed by Guid value, so a lookup matches no matter how the hex letters were cased in the
        /// source text. It is assigned once by the static constructor and only read by
        /// BthGuidToString.
        /// </summary>
        static Dictionary<Guid, string> m_list_uuids;

    // -------------------------------------------------------------------
    // BthGuidToString
    // ------------------------------------------------------------------- 
        public static string BthGuidToString(Guid bth_uuid)
        {
            // The static constructor runs before the first access, so the field is filled here.
            // For example, new Guid(SERVICE_UUID_Heart_Rate) returns "Heart_Rate", and a Guid
            // parsed from the same text in upper case finds the same key. Any Guid without an
            // entry gets the fixed text "Unknown" instead of an exception.
            if (m_list_uuids.ContainsKey(bth_uuid))
            {
                return m_list_uuids[bth_uuid];
            }
            return "Unknown";
        }        
    
    // -------------------------------------------------------------------
    // Constructor: Static - Initialisation of list of uuids 
    // -------------------------------------------------------------------
        static BthHelper()
        {
            // Building a local dictionary and assigning the field only at the end means the field
            // never holds a half-filled table. Dictionary.Add throws on a duplicate Guid and new
            // Guid throws on malformed text, and either failure here surfaces as a
            // TypeInitializationException on every later use of BthHelper.
            Dictionary<Guid, string> list_uuids = new Dictionary<Guid, string>();

            // Each constant needs its own Add. A constant left out still compiles, but
            // BthGuidToString then reports it as "Unknown".
            list_uuids.Add(new Guid(SERVICE_UUID_Generic_Access), "Generic_Access");
            list_uuids.Add(new Guid(SERVICE_UUID_Generic_Attribute), "Generic_Attribute");
            list_uuids.Add(new Guid(SERVICE_UUID_Device_Information), "Device_Information");
            list_uuids.Add(new Guid(SERVICE_UUID_Battery_Service), "Battery_Service");
            list_uuids.Add(new Guid(SERVICE_UUID_Heart_Rate), "Heart_Rate");
            list_uuids.Add(new Guid(SERVICE_UUID_Cycling_Power), "Cycling_Power");
            list_uuids.Add(new Guid(SERVICE_UUID_Ixrora_Custom_Ant), "Ixrora_Custom_Ant");
            
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Device_Name), "Device_Name");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Appearance), "Appearance");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Peripheral_Privacy_Flag), "Peripheral_Privacy_Flag");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Reconnection_Address), "Reconnection_Address");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Peripheral_Preferred_Connection_Parameters), "Peripheral_Preferred_Connection_Parameters");

            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Manufacturer_Name_String), "Manufacturer_Name_String");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Model_Number_String), "Model_Number_String");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Serial_Number_String), "Serial_Number_String");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Hardware_Revision_String), "Hardware_Revision_String");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Firmware_Revision_String), "Firmware_Revision_String");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Software_Revision_String), "Software_Revision_String");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_System_ID), "System_ID");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_IEEE_11073_20601_Regulatory_Certification_Data_List), "IEEE_11073_20601_Regulatory_Certification_Data_List");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_PnP_ID), "PnP_ID");

            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Battery_Level), "Battery_Level");            
            
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Heart_Rate_Measurement), "Heart_Rate_Measurement");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Body_Sensor_Location), "Body_Sensor_Location");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Heart_Rate_Control_Point), "Heart_Rate_Control_Point");

            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Cycling_Power_Measurement), "Cycling_Power_Measurement");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Cycling_Power_Feature), "Cycling_Power_Feature");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Sensor_Location), "Sensor_Location");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Cycling_Power_Vector), "Cycling_Power_Vector");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Cycling_Power_Control_Point), "Cycling_Power_Control_Point");

            // The custom characteristics are named without their service prefix, so the returned
            // text alone does not say which service they belong to.
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Ixrora_Custom_Ant_Characteristic_1), "Characteristic_1");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Ixrora_Custom_Ant_Characteristic_2), "Characteristic_2");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Ixrora_Custom_Ant_Characteristic_3), "Characteristic_3");
            list_uuids.Add(new Guid(CHARACTERISTIC_UUID_Ixrora_Custom_Ant_Characteristic_4), "Characteristic_4");

            m_list_uuids = list_uuids;
        }
    }
    //  -------------------------------------------------------------------
    //  Event arguments
    //  -------------------------------------------------------------------
    public class BthDeviceConnectEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor sets nothing, so this stays null until the raiser assigns it after
        /// construction.
        /// </summary>
        public IBthDevice BthDevice;
        public BthDeviceConnectEventArgs()
        {
        }
    }
    public class BthDeviceDisconnectEventArgs : EventArgs
    {
        public IBthDevice BthDevice;
        /// <summary>
        /// Like BthDevice, this keeps its default (false) unless the raiser sets it explicitly.
        /// </summary>
        public bool SignalLost;
        public BthDeviceDisconnectEventArgs()
        {
        }
    }    
    public class BthCharacteristicNotifyEventArgs : EventArgs
    {
        public IBthCharacteristic BthCharacteristic;
        /// <summary>
        /// Holds the byte array reference the raiser assigns; it is null when left unset.
        /// </summary>
        public byte[] Data;
        /// <summary>
        /// Left unset, this is DateTime.MinValue. This type does not fix the DateTime kind.
        /// </summary>
        public DateTime TimeReceived;
        public BthCharacteristicNotifyEventArgs()
        {
        }
    }    
}
