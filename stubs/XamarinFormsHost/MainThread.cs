// Stands in for the phone's UI thread: one dedicated thread that runs the posted actions in order.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace XamarinFormsHost
{
    public class MainThread
    {
        readonly BlockingCollection<Action> m_queue = new BlockingCollection<Action>();
        readonly Thread m_thread;

        public MainThread()
        {
            m_thread = new Thread(Run) { IsBackground = true, Name = "Main thread" };
            m_thread.Start();
        }

        public bool IsCurrent { get { return Thread.CurrentThread == m_thread; } }

        /// <summary>
        /// Raised on the main thread for an exception that an action let through.
        /// </summary>
        public event Action<Exception> UnhandledException;

        public void Post(Action action)
        {
            m_queue.Add(action);
        }

        /// <summary>
        /// Runs func on the main thread and waits for it; its exception is thrown here.
        /// </summary>
        public T Invoke<T>(Func<T> func)
        {
            if (IsCurrent)
                return func();
            T result = default(T);
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = func(); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                throw new AggregateException(error);
            return result;
        }

        public void Invoke(Action action)
        {
            Invoke(() => { action(); return 0; });
        }

        void Run()
        {
            // Awaits started on the main thread continue on it, as on the phone.
            SynchronizationContext.SetSynchronizationContext(new MainThreadSynchronizationContext(this));
            foreach (Action action in m_queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Action<Exception> handler = UnhandledException;
                    if (handler != null)
                        handler(ex);
                    else
                        Console.Error.WriteLine(ex);
                }
            }
        }

        class MainThreadSynchronizationContext : SynchronizationContext
        {
            readonly MainThread m_main_thread;

            public MainThreadSynchronizationContext(MainThread main_thread)
            {
                m_main_thread = main_thread;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                m_main_thread.Post(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                m_main_thread.Invoke(() => d(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
