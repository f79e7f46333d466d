// Stands in for a Xamarin.Forms platform's device description, system resources and saved Application.Properties.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace XamarinFormsHost
{
    /// <summary>
    /// A phone screen of 360 x 640 units at 3 pixels a unit, upright.
    /// </summary>
    class HostDeviceInfo : DeviceInfo
    {
        public HostDeviceInfo()
        {
            // Set once and never changed here, and the sizes below are fixed numbers, where
            // Android's DeviceInfo reads its display and follows each rotation.
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize { get { return new Size(1080, 1920); } }
        public override Size ScaledScreenSize { get { return new Size(360, 640); } }
        public override double ScalingFactor { get { return 3; } }
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            // Empty here, so Device.Styles keys such as TitleStyle find no style, unlike Android,
            // whose provider supplies them.
            return new ResourceDictionary();
        }
    }

    /// <summary>
    /// Keeps Application.Properties in one file of FormsHost.DataDirectory across runs.
    /// </summary>
    class Deserializer : IDeserializer
    {
        string FileName { get { return Path.Combine(FormsHost.DataDirectory, "PropertyStore.forms"); } }

        DataContractSerializer Serializer()
        {
            return new DataContractSerializer(typeof(Dictionary<string, object>));
        }

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = null;
            if (File.Exists(FileName))
            {
                using (FileStream stream = File.OpenRead(FileName))
                    properties = (IDictionary<string, object>)Serializer().ReadObject(stream);
            }
            return Task.FromResult(properties ?? new Dictionary<string, object>());
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            lock (this)
            {
                string tmp_file_name = FileName + ".tmp";
                using (FileStream stream = File.Create(tmp_file_name))
                    Serializer().WriteObject(stream, new Dictionary<string, object>(properties));
                if (File.Exists(FileName))
                    File.Delete(FileName);
                File.Move(tmp_file_name, FileName);
            }
            return Task.FromResult(0);
        }
    }
}
