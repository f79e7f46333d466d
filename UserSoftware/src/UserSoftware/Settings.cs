/*
 * Persists settings in Xamarin.Forms Application.Current.Properties under string keys, either as
 * plain strings or, through the Serializer extensions, as objects stored as XML text. Loading
 * reports a missing key or a non-string value by returning false instead of throwing. Saving
 * writes the value and then starts SavePropertiesAsync without awaiting it.
 */
using System;
using Xamarin.Forms;
using System.Xml.Serialization;

namespace UserSoftware
{
    static class Settings
    {

        public static bool LoadSettingValue(string key, out string value)
        {
            value = "";
            try
            {
                object tmp_value;

                if (!Xamarin.Forms.Application.Current.Properties.TryGetValue(key, out tmp_value))
                    return false;

                // The cast throws for a non-string value; the catch turns that into false, and
                // value stays "".
                value = (string)tmp_value;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// obj only selects T for the extension call. The result goes to obj_out, which is left
        /// untouched when the key is missing. Malformed XML throws from DeserializeFromXml instead
        /// of returning false.
        /// </summary>
        public static bool LoadSettingsValue<T>(this T obj, string key, ref T obj_out) where T : class
        {
            bool ret = false;
            string xml_config = "";

            ret = LoadSettingValue(key, out xml_config);


            if (ret)
                obj_out = xml_config.DeserializeFromXml<T>();

            return ret;
        }

        public static void SaveSettingValue(string key, string value)
        {
            //Simple save config
            if (!Xamarin.Forms.Application.Current.Properties.ContainsKey(key))
            {
                Application.Current.Properties.Add(key, value);
            }
            else
            {
                Application.Current.Properties[key] = value;
            }
            // Not awaited, so this method returns before the write to storage finishes.
            Application.Current.SavePropertiesAsync();
        }

        public static void SaveSettingsValue<T>(this T obj, string key) where T : class
        {
            string xml_config = obj.SerializeToXml<T>();
            SaveSettingValue(key, xml_config);
        }

    }

}
