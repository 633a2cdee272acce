using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace weltaZo.EulaAcceptanceCheck
{
    internal static class Program
    {
        private const int Success = 0;
        /// <summary>
        /// Returned when neither flag passes; 1602 is the exit code Windows Installer treats as a
        /// user cancel.
        /// </summary>
        private const int UserCancelled = 1602;
        private const uint MbOk = 0x00000000;
        private const uint MbIconWarning = 0x00000030;
        private const uint MbTopmost = 0x00040000;
        private const uint MbSetForeground = 0x00010000;
        private const string CancelMessage = "You must agree to the terms of the EULA before being able to install or access this application.";

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int MessageBoxW(IntPtr hWnd, string text, string caption, uint type);

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Passes and exits with Success when either /acceptEula or /eulaOnly is exactly 1;
        /// otherwise it explains the refusal and returns UserCancelled.
        /// </summary>
        private static int Main(string[] args)
        {
            var values = ParseArguments(args);
            var ui = GetInt(values, "ui");
            var eulaOnly = GetInt(values, "eulaOnly") == 1;
            var acceptEula = GetInt(values, "acceptEula") == 1;
            // Only the value 1 counts, so "/acceptEula 2" fails just as a missing switch does.
            var passed = acceptEula || eulaOnly;
            var status = passed ? "passed" : "failed";
            var stream = passed ? Console.Out : Console.Error;
            stream.WriteLine("EULA validation {0}. ui={1}; eulaOnly={2}; acceptEula={3}.", status, ui, ToNumber(eulaOnly), ToNumber(acceptEula));

            if (passed)
            {
                return Success;
            }

            Console.Error.WriteLine(CancelMessage);
            // A dialog appears only when /ui is 3 or more; a missing /ui reads as 0, so only the
            // console message is written.
            if (ui >= 3)
            {
                MessageBoxW(GetForegroundWindow(), CancelMessage, "Licence agreement required", MbOk | MbIconWarning | MbTopmost | MbSetForeground);
            }

            return UserCancelled;
        }

        /// <summary>
        /// Switch names are case-insensitive and a repeated switch keeps its last value.
        /// </summary>
        private static Dictionary<string, string> ParseArguments(string[] args)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (var i = 0; i < args.Length; i++)
            {
                var argument = args[i];
                if (!IsSwitch(argument))
                {
                    continue;
                }

                var name = argument.Substring(1);
                // A switch takes the next token as its value only when that token is not itself a
                // switch, so "/eulaOnly /ui 5" gives eulaOnly="0" and ui="5", and a negative
                // number like "-1" is read as a new switch.
                var hasValue = i + 1 < args.Length && !IsSwitch(args[i + 1]);
                values[name] = hasValue ? args[++i] : "0";
            }

            return values;
        }

        private static bool IsSwitch(string argument)
        {
            return argument.StartsWith("/", StringComparison.Ordinal) || argument.StartsWith("-", StringComparison.Ordinal);
        }

        private static int GetInt(IDictionary<string, string> values, string name)
        {
            string value;
            // A missing key or a value that is not an integer both yield 0.
            return values.TryGetValue(name, out value) && int.TryParse(value, out var number) ? number : 0;
        }

        private static int ToNumber(bool value)
        {
            return value ? 1 : 0;
        }
    }
}
