using System;

namespace Ixrora.SupportLib.XamarinForms.DependencyServices
{
    /// <summary>
    /// A repeating timer; fetched with DependencyFetchTarget.NewInstance, one per user.
    /// </summary>
    public interface ITimer
    {
        bool Enabled { get; set; }
        /// <summary>
        /// Milliseconds between two Tick events.
        /// </summary>
        double Interval { get; set; }
        event EventHandler Tick;
    }
}
