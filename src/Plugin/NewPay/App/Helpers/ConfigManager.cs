/*
 * Reads NewPay.config from the iikoFront configs folder and deserializes it as XML into
 * NewPayConfig, whose public UserToken field maps to a UserToken element.
 */
using System.IO;
using System.Xml.Serialization;

namespace Plugin.NewPay.App.Helpers
{
    public static class ConfigManager
    {
        public static NewPayConfig NewPayConfigLoad()
        {
            var path = Path.Combine(Resto.Front.Api.PluginContext.Integration.GetConfigsDirectoryPath(), "NewPay.config");
            // A missing file makes File.OpenRead throw, and nothing here catches it.
            using (var stream = File.OpenRead(path))
            {
                return (NewPayConfig)new XmlSerializer(typeof(NewPayConfig)).Deserialize(stream);
            }
        }
    }

    public class NewPayConfig
    {
        public string UserToken;
    }
}
