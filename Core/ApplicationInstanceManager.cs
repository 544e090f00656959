/*
 * Keeps one running instance per machine session using a named mutex and a named auto-reset event.
 * The first process to create the mutex owns it and starts a background thread that runs the given
 * action each time the event is signaled. Any later process signals that event and exits with code
 * 1. UnblockSecondInstance relies on the thread started by CheckForExist.
 */
using System;
using System.Threading;

namespace Core
{
    public class ApplicationInstanceManager
    {
        private const string uniqueEventName = "Tortatec.GlucoSave.Event";
        private const string uniqueMutexName = "Tortatec.GlucoSave.Mutex";
        
        private EventWaitHandle eventWaitHandle;
        private Mutex mutex;
        private bool isOwned;
        private Thread backgroundThread;

        public void CheckForExist(Action action)
        {
            mutex = new Mutex(true, uniqueMutexName, out isOwned);
            eventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset, uniqueEventName);

            GC.KeepAlive(mutex);

            if (isOwned)
            {
                backgroundThread = new Thread(() =>
                {
                    // Auto-reset means each Set from another process releases exactly one wait, so
                    // each launch attempt runs the action once.
                    while (eventWaitHandle.WaitOne())
                    {
                        action?.Invoke();
                    }
                });

                backgroundThread.IsBackground = true;
                backgroundThread.Start();
            }
            else
            {
                eventWaitHandle.Set();

                Environment.Exit(1);
            }
        }

        public void UnblockSecondInstance()
        {
            try
            {
                // ThreadStateException is swallowed so this call never throws it to the caller.
                backgroundThread.Abort();
            }
            catch (ThreadStateException) { }
        }
    }
}
