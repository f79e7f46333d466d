// Stand-in for Xamarin.Mac's Foundation, CoreFoundation dispatch queue and SystemConfiguration: the members the macOS Bluetooth driver calls.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Foundation
{
    public class NSObject : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The base Dispose does nothing in this stub, whereas Xamarin.Mac's releases the native
        /// object behind it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class NSDate : NSObject
    {
        static readonly DateTime reference_date = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public NSDate(double seconds_since_reference_date)
        {
            SecondsSinceReferenceDate = seconds_since_reference_date;
        }

        public double SecondsSinceReferenceDate { get; private set; }

        public static explicit operator DateTime(NSDate date)
        {
            return reference_date.AddSeconds(date.SecondsSinceReferenceDate);
        }

        public static explicit operator NSDate(DateTime date)
        {
            if (date.Kind == DateTimeKind.Unspecified)
                throw new ArgumentException("DateTime.Kind must be Local or Utc", "date");
            return new NSDate((date.ToUniversalTime() - reference_date).TotalSeconds);
        }
    }

    /// <summary>
    /// RunUntil waits until the date. On the main queue's thread it runs the queued callbacks
    /// meanwhile, as a run loop does; on any other thread it just sleeps.
    /// </summary>
    public class NSRunLoop : NSObject
    {
        [ThreadStatic]
        static NSRunLoop current;

        public static NSRunLoop Current { get { return current ?? (current = new NSRunLoop()); } }

        public void RunUntil(NSDate date)
        {
            DateTime until = (DateTime)date;
            if (CoreFoundation.DispatchQueue.MainQueue.IsCurrent)
            {
                CoreFoundation.DispatchQueue.MainQueue.RunUntil(until);
                return;
            }
            TimeSpan remaining = until - DateTime.UtcNow;
            if (remaining > TimeSpan.Zero)
                Thread.Sleep(remaining);
        }
    }

    public class NSData : NSObject
    {
        readonly byte[] bytes;

        NSData(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public static NSData FromArray(byte[] buffer)
        {
            return new NSData((byte[])buffer.Clone());
        }

        public byte[] ToArray()
        {
            return (byte[])bytes.Clone();
        }
    }

    public class NSUuid : NSObject
    {
        readonly Guid uuid;

        public NSUuid(Guid uuid)
        {
            this.uuid = uuid;
        }

        public override string ToString()
        {
            return uuid.ToString().ToUpperInvariant();
        }
    }

    public class NSError : NSObject
    {
        public NSError(string domain, int code, string description)
        {
            Domain = domain;
            Code = code;
            LocalizedDescription = description;
        }

        public string Domain { get; private set; }
        public int Code { get; private set; }
        public string LocalizedDescription { get; private set; }

        public override string ToString()
        {
            return LocalizedDescription;
        }
    }

    public class NSErrorEventArgs : EventArgs
    {
        public NSErrorEventArgs(NSError error)
        {
            Error = error;
        }

        public NSError Error { get; private set; }
    }

    public class NSDictionary : NSObject
    {
    }

    public class NSNumber : NSObject
    {
        public NSNumber(int value)
        {
            Int32Value = value;
        }

        public int Int32Value { get; private set; }
    }
}

namespace CoreFoundation
{
    /// <summary>
    /// A serial queue with a thread of its own. MainQueue plays the macOS main queue, where a
    /// central manager created without a queue delivers its callbacks.
    /// </summary>
    public class DispatchQueue : Foundation.NSObject
    {
        static readonly DispatchQueue main_queue = new DispatchQueue("main");

        readonly BlockingCollection<Action> actions = new BlockingCollection<Action>();
        readonly Thread thread;

        public DispatchQueue(string label)
        {
            thread = new Thread(() => { foreach (Action action in actions.GetConsumingEnumerable()) Run(action); }) { Name = "DispatchQueue " + label, IsBackground = true };
            thread.Start();
        }

        public static DispatchQueue MainQueue { get { return main_queue; } }

        internal bool IsCurrent { get { return Thread.CurrentThread == thread; } }

        public void DispatchAsync(Action action)
        {
            actions.Add(action);
        }

        internal void RunUntil(DateTime until_utc)
        {
            Action action;
            TimeSpan remaining;
            while ((remaining = until_utc - DateTime.UtcNow) > TimeSpan.Zero)
                if (actions.TryTake(out action, remaining))
                    Run(action);
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // An exception thrown by a queued block is only written to the error output, and
                // the queue goes on. On macOS, an uncaught exception in a dispatched block ends
                // the process.
                Console.Error.WriteLine("DispatchQueue: " + ex);
            }
        }
    }
}

namespace SystemConfiguration
{
    // Named by a using directive only.
    internal static class NamespaceMarker
    {
    }
}
