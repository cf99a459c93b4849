/*
 * Starts a Dispatcher message loop on a dedicated background STA thread and stops it again.
 */
using System;
using System.Threading;
using System.Windows.Threading;

namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        private static Dispatcher dispatcher;

        public static void Initialize()
        {
            var started = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                dispatcher = Dispatcher.CurrentDispatcher;
                // The Set call is queued before Run, so it only executes once the loop is pumping.
                dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(started.Set));
                Dispatcher.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            // Waiting here means dispatcher is already assigned and running when Initialize
            // returns.
            started.Wait();
        }

        public static void Shutdown()
        {
            dispatcher?.InvokeShutdown();
            dispatcher = null;
        }
    }
}
