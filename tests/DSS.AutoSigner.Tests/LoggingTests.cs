/*
 * Listens in-process to the EventSource named "CryptoPro-DSS-AutoSigner" and checks the event ids,
 * payloads and message templates written by the logger. Each test puts a fresh GUID into the
 * payload and selects events by it, because the listener receives events from the whole process.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.Tracing;
using System.Linq;
using DSS.AutoSigner.Diagnostics;
using LightInject;
using Xunit;

namespace DSS.AutoSigner.Tests
{
    public class LoggingTests
    {
        private sealed class AutoSignerListener : EventListener
        {
            /// <summary>
            /// A concurrent queue, because events can be written from any thread.
            /// </summary>
            public ConcurrentQueue<EventWrittenEventArgs> Events { get; } = new ConcurrentQueue<EventWrittenEventArgs>();

            /// <summary>
            /// Called for sources already alive when the listener is created and for ones created
            /// later. Only the AutoSigner source is enabled, at Verbose with all keywords.
            /// </summary>
            protected override void OnEventSourceCreated(EventSource eventSource)
            {
                if (eventSource.Name == "CryptoPro-DSS-AutoSigner")
                {
                    EnableEvents(eventSource, EventLevel.Verbose, EventKeywords.All);
                }
            }

            protected override void OnEventWritten(EventWrittenEventArgs eventData)
            {
                Events.Enqueue(eventData);
            }
        }

        private static IAutoSignerLogger<LoggingTests> CreateLogger()
        {
            var container = new ServiceContainer();
            var builder = new AsmServiceHostBuilder();
            // Initialized with "Asm" and "Tests". The assertions expect "Tests/LoggingTests" as
            // the first payload item.
            builder.Initialize(container, "Asm", "Tests");
            builder.UseLogging();
            return container.GetInstance<IAutoSignerLogger<LoggingTests>>();
        }

        [Fact]
        public void JobFileTransferReachesEventSourceWithLocalisedMessage()
        {
            using (var listener = new AutoSignerListener())
            {
                var jobId = Guid.NewGuid().ToString();
                CreateLogger().JobFileTransfer("job", jobId, "/in/a.txt", "/out/a.txt.sig");

                var written = listener.Events.Single(e => e.Payload.Contains(jobId));
                // Message holds the unformatted template with its {n} placeholders, not the
                // filled-in text.
                Assert.Equal(12018, written.EventId);
                Assert.Equal(new object[] { "Tests/LoggingTests", "job", jobId, "/in/a.txt", "/out/a.txt.sig" }, written.Payload.ToArray());
                Assert.Equal("Job \"{0}\" ({1}): Transfered file \"{2}\" to \"{3}\".", written.Message);
            }
        }

        [Fact]
        public void CertificateUploadIsLoggedAsUploadNotCreation()
        {
            using (var listener = new AutoSignerListener())
            {
                var taskId = Guid.NewGuid().ToString();
                var logger = CreateLogger();
                logger.WebUploadCertificareRequest("operator", "cert", "owner", taskId);
                logger.WebUploadCertificate("cert", taskId, "owner");

                var written = listener.Events.Where(e => e.Payload.Contains(taskId)).ToList();
                // Two events in call order, request first with 14026, then upload with 14027.
                Assert.Equal(new[] { 14026, 14027 }, written.Select(e => e.EventId));
                Assert.Equal("Certificate “{0}“ (id={1}) was uploaded. Owner id={2}.", written[1].Message);
            }
        }

        [Fact]
        public void JobErrorAggregatesInnerExceptionMessages()
        {
            using (var listener = new AutoSignerListener())
            {
                var jobId = Guid.NewGuid().ToString();
                CreateLogger().JobError("job", jobId, new Exception("outer", new InvalidOperationException("middle", new Exception("inner"))));

                var written = listener.Events.Single(e => e.Payload.Contains(jobId));
                Assert.Equal(12020, written.EventId);
                // The fourth payload item joins the messages of the whole exception chain, each
                // preceded by two newlines: "\n\nouter", then "\n\nmiddle", then "\n\ninner".
                Assert.Equal("\n\nouter\n\nmiddle\n\ninner", written.Payload[3]);
            }
        }
    }
}
