/*
 * Declares a disposable logging contract for plain text or exceptions, optionally with a
 * TraceEventType severity, plus a scope handle and a SourceLevels setting.
 */
namespace weltaZo.PowerShell.Utils
{
    using System;
    using System.Diagnostics;

    public interface ILogger : IDisposable
    {
        void Log(string text);

        void Log(TraceEventType type, Exception ex);

        void Log(TraceEventType type, string text);

        void LogError(Exception ex);

        IDisposable LogScope();

        bool EraseLogOnExit { get; set; }

        SourceLevels SourceLevel { get; set; }
    }
}
