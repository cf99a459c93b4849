/*
 * Logs NewPay's start and stop as Information events through the static Serilog Log, so they reach
 * whatever sinks that logger was given.
 */
using System;
using System.Collections.Generic;
using Serilog;

namespace Plugin.NewPay
{
    public static class Main
    {
        public static void Run(Stack<IDisposable> subscriptions)
        {
            Log.Information("NewPay started.");
        }

        public static void Stop()
        {
            Log.Information("NewPay stopped.");
        }
    }
}
