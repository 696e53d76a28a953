// Stand-in for the Bugsnag notifier library's payload classes, which the registry doesn't serve.
// Their JSON names come from the Bugsnag.Common interfaces they implement.
using System.Collections.Generic;
using Bugsnag.Common;

namespace Bugsnag
{
    internal class Notice : INotice
    {
        public Notice(string apiKey, INotifier notifier, IEnumerable<IEvent> events)
        {
            ApiKey = apiKey;
            Notifier = notifier;
            Events = events;
        }

        public string ApiKey { get; }
        public INotifier Notifier { get; }
        public IEnumerable<IEvent> Events { get; }
    }

    internal class Notifier : INotifier
    {
        public Notifier(string name, string version, string url)
        {
            Name = name;
            Version = version;
            Url = url;
        }

        public string Name { get; }
        public string Version { get; }
        public string Url { get; }
    }

    internal class Event : IEvent
    {
        public Event(IEnumerable<IError> exceptions, IApp app, IDevice device)
        {
            Exceptions = exceptions;
            App = app;
            Device = device;
        }

        public string PayloadVersion => "2";
        public IEnumerable<IError> Exceptions { get; }
        public IApp App { get; }
        public IDevice Device { get; }
    }

    internal class Error : IError
    {
        public Error(string errorClass, string message, IEnumerable<IStackTraceLine> stacktrace)
        {
            ErrorClass = errorClass;
            Message = message;
            Stacktrace = stacktrace;
        }

        public string ErrorClass { get; }
        public string Message { get; }
        public IEnumerable<IStackTraceLine> Stacktrace { get; set; }
    }

    internal class StackTraceLine : IStackTraceLine
    {
        public StackTraceLine(string file, int lineNumber, int? columnNumber, string method, bool inProject)
        {
            File = file;
            LineNumber = lineNumber;
            ColumnNumber = columnNumber;
            Method = method;
            InProject = inProject;
        }

        public string File { get; }
        public int LineNumber { get; }
        public int? ColumnNumber { get; }
        public string Method { get; }
        public bool InProject { get; }
    }

    internal class App : IApp
    {
        public App(string version, string releaseStage)
        {
            Version = version;
            ReleaseStage = releaseStage;
        }

        public string Version { get; }
        public string ReleaseStage { get; }
    }

    internal class Device : IDevice
    {
        public Device(string osVersion, string hostname)
        {
            OsVersion = osVersion;
            Hostname = hostname;
        }

        public string OsVersion { get; }
        public string Hostname { get; }
    }
}
