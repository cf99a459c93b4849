// Stand-in for iikoFront's plugin API (Resto.Front.Api, not served): only the members this plugin calls.
using System;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public static class PluginContext
    {
        public static class Log
        {
            /// <summary>
            /// This stub prints each message to the console behind a level word; iikoFront's own
            /// API writes plugin messages to the plugin's log instead.
            /// </summary>
            public static void Info(string message) => Console.WriteLine("INFO " + message);
            public static void Warn(string message) => Console.WriteLine("WARN " + message);
            public static void Error(string message, Exception e) => Console.WriteLine("ERROR " + message + " " + e);
        }

        public static class Operations
        {
            private static readonly Terminal Terminal = new Terminal();
            private static readonly Restaurant Restaurant = new Restaurant();

            public static Terminal GetHostTerminal() => Terminal;
            public static Restaurant GetHostRestaurant() => Restaurant;
        }

        public static class Integration
        {
            public static string ConfigsDirectoryPath = AppDomain.CurrentDomain.BaseDirectory;

            public static string GetConfigsDirectoryPath() => ConfigsDirectoryPath;
        }
    }

    public class Terminal
    {
        public Guid Id;
        public string Name = Environment.MachineName;
    }

    public class Restaurant
    {
        public string CompanyName = "";
        public Guid DepartmentId;
    }
}

namespace Resto.Front.Api.Attributes
{
    public class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
        }
    }
}
