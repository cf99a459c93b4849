/*
 * Hosts the plugin in a console; the optional first argument must set the configs folder before
 * the plugin is built, and pressing Enter disposes it.
 */
namespace Example
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                Resto.Front.Api.PluginContext.Integration.ConfigsDirectoryPath = args[0];
            }

            using (new Plugin.EntryPoint())
            {
                System.Console.ReadLine();
            }
        }
    }
}
