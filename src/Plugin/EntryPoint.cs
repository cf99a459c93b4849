/*
 * Starts and stops a Resto.Front plugin. The constructor configures Serilog, initializes the
 * plugin context and view session, then lets NewPay.Main.Run push its disposables onto a shared
 * stack. Dispose undoes this in reverse: it stops Main, disposes the stacked subscriptions newest
 * first, shuts down the view session and finally flushes Serilog. Failures in either phase go to
 * the host's log rather than out of the plugin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Awesome.Iiko.ViewSession;
using Plugin.Extension;
using Plugin.NewPay.App.Helpers;
using Resto.Front.Api.Attributes;
using Serilog;

namespace Plugin
{
    [PluginLicenseModuleId(21016318)]
    public sealed class EntryPoint : Resto.Front.Api.IFrontPlugin, IDisposable
    {
        /// <summary>
        /// Filled by NewPay.Main.Run; Dispose pops it, so subscriptions are released in reverse
        /// order of registration.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();

            // Any exception aborts the remaining startup steps and is logged to the host log, so
            // the constructor itself never throws.
            try
            {
                // Must run first: the logger and plugin context are set up here, before
                // ViewSession and Run may use them.
                InitializeComponents();
                ViewSession.Initialize();
                Plugin.NewPay.Main.Run(subscriptions);

                // Logged at Warning because MinimumEventLevel below is Warning, so this line is
                // sent to Sentry as an event, not just a breadcrumb.
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                    "iiko-fps",
                    "0.8.13.3",
                    "dev");
            }
            catch (Exception e)
            {
                Resto.Front.Api.PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            Plugin.NewPay.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            // Every event gets the four enriched properties and goes to both the Sentry sink and
            // the host sink.
            Log.Logger = new Serilog.LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", "iiko-fps")
                .Enrich.WithProperty("SourceName", "plugin")
                .Enrich.WithProperty("ReleaseVersion", "0.8.13.3")
                .Enrich.WithProperty("ReleaseType", "dev")
                .WriteTo.Sentry(item =>
                {
                    item.Dsn = "https://public-key@sentry.example/1";
                    item.SendDefaultPii = true;
                    item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 200;
                    item.Environment = "dev";
                    item.Release = "0.8.13.3";
                    // Information and Warning entries become Sentry breadcrumbs (up to 200 kept),
                    // while Warning and above are also sent as events.
                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;

                    AddUserId(item);
                    // Unlike AddUserId, this call has no try/catch here.
                    AddIikoTags(item);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        private static void AddUserId(Sentry.Serilog.SentrySerilogOptions item)
        {
            try
            {
                var userToken = ConfigManager.NewPayConfigLoad().UserToken;
                // The token is sent only as a Base64 SHA-256 hash; a null token is hashed as an
                // empty string, so the tag is still added.
                item.DefaultTags.Add("UserToken", Convert.ToBase64String(System.Security.Cryptography.SHA256.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(userToken ?? ""))));
            }
            catch (Exception e)
            {
                // On failure the UserToken tag is simply omitted.
                Resto.Front.Api.PluginContext.Log.Error(e.Message, e);
            }
        }

        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions item)
        {
            // Terminal and department ids are stored as strings because DefaultTags holds string
            // values.
            var terminal = Resto.Front.Api.PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal.Name);

            var restaurant = Resto.Front.Api.PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("CompanyName", restaurant.CompanyName);
            item.DefaultTags.Add("DepartmentId", restaurant.DepartmentId.ToString());
        }

        public void Dispose()
        {

            try
            {
                // Stopped before the subscriptions are disposed.
                Plugin.NewPay.Main.Stop();
            }
            // Если ком порт удалили, то плагин уже не сможет ничего сделать
            // Плагин в такой ситуации надо отключить, чтобы это не вешало фронт
            // После перезапуска фронта, в момент установлено порта, плагин подхватится 
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
            }
            catch (Exception e)
            {
                Resto.Front.Api.PluginContext.Log.Error(e.Message, e);
            }

            // Each Pop has its own try, so one failing subscription does not stop the rest from
            // being disposed.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                // Если ком порт удалили, то плагин уже не сможет ничего сделать
                // Плагин в такой ситуации надо отключить, чтобы это не вешало фронт
                // После перезапуска фронта, в момент установлено порта, плагин подхватится 
                catch (System.Runtime.InteropServices.InvalidComObjectException)
                {
                }
                catch (Exception e)
                {
                    Resto.Front.Api.PluginContext.Log.Error(e.Message, e);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                Resto.Front.Api.PluginContext.Log.Error(e.Message, e);
            }

            // Flushed last so errors logged during the steps above can still reach the sinks; the
            // final message uses the host log.
            Log.CloseAndFlush();
            Resto.Front.Api.PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
