/*
 * Keeps the loaded NewPay configuration in a static field; Config stays null until Initialize
 * reads NewPay.config.
 */
using Plugin.NewPay.App.Helpers;

namespace Plugin.NewPay
{
    public static class PluginContext
    {
        public static NewPayConfig Config;

        public static void Initialize()
        {
            Config = ConfigManager.NewPayConfigLoad();
        }
    }
}
