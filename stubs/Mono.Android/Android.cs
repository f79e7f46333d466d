// Stand-in for Mono.Android's application context, system services and the namespaces the drivers name in using directives.
using System;

namespace Android.Content
{
    /// <summary>The application's context: it hands out the one Bluetooth manager and sensor manager of the process.</summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string BluetoothService = "bluetooth";
        public const string SensorService = "sensor";

        static readonly Lazy<Bluetooth.BluetoothManager> bluetooth_manager = new Lazy<Bluetooth.BluetoothManager>(() => new Bluetooth.BluetoothManager());
        static readonly Lazy<Hardware.SensorManager> sensor_manager = new Lazy<Hardware.SensorManager>(() => new Hardware.SensorManager());

        /// <summary>The service of that name, or null for a service this device lacks.</summary>
        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case BluetoothService: return bluetooth_manager.Value;
                case SensorService: return sensor_manager.Value;
                default: return null;
            }
        }
    }
}

namespace Android.App
{
    public class Application : Content.Context
    {
        static readonly Application application = new Application();

        /// <summary>The running application's context.</summary>
        public static Content.Context Context { get { return application; } }
    }
}

namespace Android.Runtime
{
    /// <summary>Marks an int parameter that the binding turned into an enum.</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}

// Named by using directives only.
namespace Android.OS { internal static class NamespaceMarker { } }
namespace Android.Views { internal static class NamespaceMarker { } }
namespace Android.Widget { internal static class NamespaceMarker { } }
