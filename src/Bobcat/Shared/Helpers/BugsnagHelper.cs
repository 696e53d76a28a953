/*
 * Builds a Bugsnag notice from an exception and posts it. Error picks the endpoint, _GetNotice
 * fills in app and device data, and _GetError turns each stack frame into a trace line.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Bugsnag;
using Bugsnag.Common;

namespace Bobcat.Shared.Helpers
{
    /// <summary>
    /// Reports an exception to Bugsnag. The API key and the notify URL are the appSettings
    /// BugsnagApiKey and BugsnagNotifyUrl of the program's config.
    /// </summary>
    internal static class BugsnagHelper
    {
        private const string _defaultNotifyUrl = "https://notify.bugsnag.com";

        public static void Error(Exception exception)
        {
            var notifyUrl = ConfigurationManager.AppSettings["BugsnagNotifyUrl"];
            // A missing or blank setting falls back to the default endpoint.
            var client = new Client(string.IsNullOrWhiteSpace(notifyUrl) ? _defaultNotifyUrl : notifyUrl);
            client.Send(_GetNotice(exception));
        }

        private static INotice _GetNotice(Exception exception)
        {
            // GetEntryAssembly is null when no managed entry point started the process, so this
            // assembly's name and version stand in.
            var assemblyName = (Assembly.GetEntryAssembly() ?? typeof(BugsnagHelper).Assembly).GetName();
            var app = new App(assemblyName.Version.ToString(), "production");
            var device = new Device(Environment.OSVersion.VersionString, Environment.MachineName);
            // The notifier always reports the default endpoint, even when a custom notify URL is
            // configured.
            var notifier = new Notifier(assemblyName.Name, assemblyName.Version.ToString(), _defaultNotifyUrl);
            return new Notice(ConfigurationManager.AppSettings["BugsnagApiKey"], notifier, new[] { new Event(new[] { _GetError(exception) }, app, device) });
        }

        private static IError _GetError(Exception exception)
        {
            // GetFrames can return null, which becomes an empty trace rather than an exception.
            var frames = new StackTrace(exception, true).GetFrames() ?? new StackFrame[0];
            return new Error(exception.GetType().FullName, exception.Message, frames.Select(_GetStackTraceLine).ToArray());
        }

        private static IStackTraceLine _GetStackTraceLine(StackFrame frame)
        {
            var method = frame.GetMethod();
            var typeName = method?.DeclaringType?.FullName ?? string.Empty;
            var column = frame.GetFileColumnNumber();
            // Without file info the type name stands in as the file. A column of 0 means unknown
            // and is sent as null. Frames in types under "Bobcat." are flagged as in-project.
            return new StackTraceLine(
                frame.GetFileName() ?? typeName,
                frame.GetFileLineNumber(),
                column == 0 ? (int?)null : column,
                $"{typeName}.{method?.Name}",
                typeName.StartsWith("Bobcat.", StringComparison.Ordinal));
        }
    }
}
