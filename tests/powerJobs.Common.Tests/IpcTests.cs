/*
 * Tests that log lines and messages reach the endpoint stored under the product registry key. The
 * constructor binds a pull socket to a random loopback port and writes its address as the
 * "Endpoint" value. Dispose closes the socket, deletes that value and removes the product keys if
 * they are left empty.
 */
using System;
using System.Xml;
using log4net;
using log4net.Config;
using NetMQ;
using NetMQ.Sockets;
using powerJobs.Common.IPC;
using powerJobs.Common.Registry;
using Xunit;

namespace powerJobs.Common.Tests {
	public sealed class IpcTests : IDisposable {
		private readonly PullSocket _receiver = new PullSocket();

		public IpcTests() {
			// The operating system picks a free port, and BindRandomPort returns it.
			var port = _receiver.BindRandomPort("tcp://127.0.0.1");
			// The empty subkey name addresses the product key itself, which is the same key
			// Dispose deletes "Endpoint" from.
			using (var productKey = new PowerJobsRegUtils(new RegistryUtils()).CreateSubKey(""))
				productKey.SetValue("Endpoint", "tcp://127.0.0.1:" + port);
		}

		public void Dispose() {
			_receiver.Dispose();
			using (var productKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegistryTests.ProductKey, true))
				productKey.DeleteValue("Endpoint");
			RegistryTests.RemoveEmptyKeys(Microsoft.Win32.Registry.CurrentUser, RegistryTests.ProductKey);
		}

		private string Receive() {
			// A missing frame fails the test after ten seconds instead of blocking forever.
			Assert.True(_receiver.TryReceiveFrameString(TimeSpan.FromSeconds(10), out var text));
			return text;
		}

		[Fact]
		public void LogLinesOfAConfiguredAppenderReachTheEndpointInTheRegistry() {
			var config = new XmlDocument();
			config.LoadXml(@"<log4net>
				<appender name='ipc' type='powerJobs.Common.MsgSenderAppender, powerJobs.Common'>
					<layout type='log4net.Layout.PatternLayout'><conversionPattern value='%level %logger: %message' /></layout>
				</appender>
				<root><level value='INFO' /><appender-ref ref='ipc' /></root>
			</log4net>");
			// A repository with a new GUID name keeps this configuration apart from any other
			// log4net setup in the process.
			var repository = LogManager.CreateRepository(Guid.NewGuid().ToString());
			XmlConfigurator.Configure(repository, config.DocumentElement);
			var log = LogManager.GetLogger(repository.Name, "Export");

			// The root level is INFO, so the Debug line is dropped. Shutdown closes the appender
			// before the frames are read.
			log.Info("started");
			log.Debug("left out");
			log.Error("failed");
			repository.Shutdown();

			// Frames arrive in logging order and are formatted by the "%level %logger: %message"
			// pattern.
			Assert.Equal("INFO Export: started", Receive());
			Assert.Equal("ERROR Export: failed", Receive());
		}

		[Fact]
		public void AMessageIsSentToTheEndpointInTheRegistry() {
			// The message text is expected as a single frame, unchanged.
			new MsgSender(new PowerJobsRegUtils(new RegistryUtils())).Send(new Message("job Export done"));

			Assert.Equal("job Export done", Receive());
		}
	}
}
