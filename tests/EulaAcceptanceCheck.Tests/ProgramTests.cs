/*
 * Starts the built check under mono with the given arguments and asserts on its exit code,
 * standard output and standard error. Accepted runs must exit 0 with a pass line and an empty
 * error stream. Refused runs must exit with the cancel code, leave standard output empty, write
 * the cancel message to standard error, and show the box caption only for /ui 3.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace weltaZo.EulaAcceptanceCheck.Tests
{
    /// <summary>
    /// Runs the built check under mono as the README starts it, with the user32 stand-in found
    /// through LD_LIBRARY_PATH.
    /// </summary>
    public class ProgramTests
    {
        private const string CancelMessage = "You must agree to the terms of the EULA before being able to install or access this application.";
        private const string BoxCaption = "[Licence agreement required]";
        // Linux keeps only the low eight bits of an exit code, so 1602 arrives as 66.
        private const int UserCancelled = 1602 & 0xFF;

        /// <summary>
        /// Returns the exit code together with everything the child wrote to each stream.
        /// </summary>
        private static (int ExitCode, string Output, string Error) Run(string arguments)
        {
            var directory = AppDomain.CurrentDomain.BaseDirectory;
            var startInfo = new ProcessStartInfo("mono", $"\"{Path.Combine(directory, "weltaZo.EulaAcceptanceCheck.exe")}\" {arguments}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // Lets the child find native libraries in the test output directory.
            startInfo.EnvironmentVariables["LD_LIBRARY_PATH"] = directory;
            using (var process = Process.Start(startInfo))
            {
                // Standard error is drained asynchronously while standard output is read. Draining
                // both pipes at once stops a full pipe from blocking the child before it exits.
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output, error.Result);
            }
        }

        [Theory]
        [InlineData("/acceptEula 1")]
        [InlineData("-EULAONLY 1 /ui 5")]
        public void Accepted_Passes(string arguments)
        {
            var (exitCode, output, error) = Run(arguments);

            Assert.Equal(0, exitCode);
            Assert.StartsWith("EULA validation passed.", output);
            Assert.Equal(string.Empty, error);
        }

        [Theory]
        [InlineData("/ui 3 /acceptEula 0", true)]
        [InlineData("/ui 2", false)]
        [InlineData("/ui full", false)]
        public void Refused_CancelsAndShowsBoxFromUiThree(string arguments, bool boxShown)
        {
            var (exitCode, output, error) = Run(arguments);

            // UserCancelled is 66, which is 1602 cut to its low byte.
            Assert.Equal(UserCancelled, exitCode);
            Assert.Equal(string.Empty, output);
            Assert.Contains("EULA validation failed.", error);
            Assert.Contains(CancelMessage, error);
            // The caption appears for "/ui 3" but not for "/ui 2" or "/ui full".
            Assert.Equal(boxShown, error.Contains(BoxCaption));
        }

        [Fact]
        public void BareAcceptSwitch_IsNotAccepted()
        {
            // "/acceptEula" is followed straight by another switch, so it gets no value and the
            // check reports acceptEula=0.
            var (exitCode, _, error) = Run("/acceptEula -ui 3");

            Assert.Equal(UserCancelled, exitCode);
            Assert.Contains("acceptEula=0", error);
            Assert.Contains(BoxCaption, error);
        }
    }
}
