/*
 * Starts the plugin against a fresh temporary configs folder that holds one config file, then
 * captures the console, where the iikoFront log stub writes. It checks the lines logged from start
 * through dispose.
 */
using System;
using System.IO;
using Plugin;
using Serilog;
using Xunit;

public class EntryPointTests
{
    private readonly StringWriter frontLog = new StringWriter { NewLine = "\n" };

    private EntryPoint Start(string config)
    {
        var folder = Directory.CreateDirectory(Path.GetTempPath() + Guid.NewGuid()).FullName;
        File.WriteAllText(Path.Combine(folder, config), "<NewPayConfig><UserToken>token-42</UserToken></NewPayConfig>");
        Resto.Front.Api.PluginContext.Integration.ConfigsDirectoryPath = folder;
        // The console is redirected before new EntryPoint runs, so start-up messages are captured
        // too.
        Console.SetOut(frontLog);
        return new EntryPoint();
    }

    [Fact]
    public void StartsWithTheUserTokenAndStops()
    {
        var plugin = Start("NewPay.config");
        Log.Error(new InvalidOperationException("boom"), "Payment failed");
        plugin.Dispose();
        Assert.Equal("INFO NewPay started.\n"
            + "WARN Start project:\"iiko-fps\", version:\"0.8.13.3\", env:\"dev\"\n"
            + "ERROR Payment failed System.InvalidOperationException: boom\n"
            + "INFO NewPay stopped.\nINFO Plugin stopped.\n", frontLog.ToString());
    }

    [Fact]
    public void StartGoesOnWithoutNewPayConfig()
    {
        // The file is named Other.config, so NewPay.config is absent. The test expects an error
        // naming it, yet the stop messages still end the log.
        Start("Other.config").Dispose();
        Assert.Matches("ERROR .*NewPay.config", frontLog.ToString());
        Assert.EndsWith("INFO NewPay stopped.\nINFO Plugin stopped.\n", frontLog.ToString());
    }
}
