/*
 * Runs a PromotionManager against a local HTTP server and checks how it loads, caches, parses,
 * fails and retries. FeedServer accepts loopback connections on a thread-pool task, counts every
 * request and answers with whatever Body holds at that moment. Tests change Body between phases to
 * steer the next answer. Each test gets a fresh temporary folder as persistentDataPath, where the
 * manager's XML cache is kept. RunUntil pumps engine frames with short sleeps so the request can
 * complete, and Dispose stops the server and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using CydeVik.Promotion;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Membership in the "Engine" collection keeps xUnit from running these tests in parallel with
    /// other classes in that collection, which share the engine's static state.
    /// </summary>
    [Collection("Engine")]
    public class PromotionTests : IDisposable
    {
        /// <summary>
        /// adInterval 25 and proprietaryAdInterval -3 are set so that
        /// ParsesEachKeyAndClampsTheIntervals can expect them clamped to 10 and 0.
        /// </summary>
        private const string Feed = "{\"cacheTimeToLive\": 3600, \"interstitialSettings\": {\"adInterval\": 25, " +
            "\"initialAdCounterValue\": 2, \"proprietaryAdInterval\": -3, \"initialProprietaryCounterValue\": 5}, " +
            "\"campaignSettings\": {\"id\": \"spring\", \"enabled\": true}, \"promotions\": [{\"id\": \"p1\", " +
            "\"name\": \"Web\", \"description\": \"d\", \"imageUrl\": \"i\", \"buttonUrl\": \"b\", \"buttonText\": \"Play\"}]}";

        /// <summary>
        /// Serves Body to every GET on 127.0.0.1; a null Body holds the request unanswered.
        /// </summary>
        private class FeedServer : IDisposable
        {
            /// <summary>
            /// Tests write Body on the test thread while Serve reads it on a pool thread. Each
            /// request reads it once into a local, so one answer never mixes two values.
            /// </summary>
            public volatile string Body;
            /// <summary>
            /// Serve increments this with Interlocked; tests read it once the manager has finished
            /// or failed.
            /// </summary>
            public int Requests;
            /// <summary>
            /// Port 0 lets the system pick a free port, which Url reads back from LocalEndpoint.
            /// </summary>
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// Clients whose request is left unanswered are kept open until Dispose, so the manager
            /// sees no reply until its own timeout.
            /// </summary>
            private readonly List<TcpClient> held = new List<TcpClient>();

            public FeedServer()
            {
                listener.Start();
                // Serve runs as a detached loop with no exit of its own; it ends when
                // listener.Stop makes the pending accept throw.
                Task.Run(Serve);
            }

            public string Url => "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/feed";

            private async Task Serve()
            {
                while (true)
                {
                    TcpClient client = await listener.AcceptTcpClientAsync();
                    StreamReader request = new StreamReader(client.GetStream());
                    // This discards request lines up to the blank line that ends the HTTP headers.
                    // A GET has no body, so the request is complete; a null line at end of stream
                    // also ends the loop.
                    while (!string.IsNullOrEmpty(await request.ReadLineAsync())) { }
                    // The count is taken before the body check, so a held request is counted too;
                    // the retry test expects 2 after one timed-out request and one answered
                    // request.
                    Interlocked.Increment(ref Requests);
                    string body = Body;
                    if (body == null)
                    {
                        held.Add(client);
                        continue;
                    }
                    // Content-Length is the UTF-8 byte count, not the string length, and an empty
                    // body gives 0. Connection: close together with the Close call marks where the
                    // response ends.
                    byte[] bytes = Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " +
                        Encoding.UTF8.GetByteCount(body) + "\r\nConnection: close\r\n\r\n" + body);
                    await client.GetStream().WriteAsync(bytes);
                    client.Close();
                }
            }

            public void Dispose()
            {
                listener.Stop();
                // Closing the held clients releases any request still waiting for an answer.
                held.ForEach(client => client.Close());
            }
        }

        /// <summary>
        /// A unique folder per test instance keeps one test's cache file from being read by
        /// another.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "promotions-" + Guid.NewGuid().ToString("N"));
        private readonly FeedServer server = new FeedServer();

        public PromotionTests()
        {
            // The feed server answers from the thread pool, which must not starve on a small machine.
            ThreadPool.SetMinThreads(8, 8);
            EngineHost.Reset();
            Directory.CreateDirectory(folder);
            Application.persistentDataPath = folder;
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Every manager gets an empty failsafe object before Init, so tests can check by reference
        /// when GetPromotionData falls back to it.
        /// </summary>
        private PromotionManager NewManager(float timeout = 15, float retryTime = 15)
        {
            PromotionManager manager = new GameObject("promotions").AddComponent<PromotionManager>();
            manager.timeout = timeout;
            manager.retryTime = retryTime;
            manager.failsafePromotionData = new PromotionData();
            manager.Init(server.Url);
            return manager;
        }

        private static void RunUntil(Func<bool> done)
        {
            // The loop runs at most 1000 rounds of one frame plus 5 ms, about five seconds, and
            // then returns even if done is still false, so callers assert the outcome afterwards.
            for (int n = 0; n < 1000 && !done(); n++)
            {
                EngineHost.Frame();
                Thread.Sleep(5);
            }
        }

        private string CachePath => Path.Combine(folder, "promotioncache");

        private void WriteCache(DateTime savedAt)
        {
            // The cache is saved with a one-hour lifetime at the given time: a timestamp of now is
            // fresh, and one two hours back has expired.
            PromotionData data = new PromotionData { cacheTimeToLive = 3600, cacheTimestamp = savedAt };
            data.promotions = new List<Promotion> { new Promotion { name = "Cached" } };
            using (FileStream file = File.Create(CachePath))
                new XmlSerializer(typeof(PromotionData)).Serialize(file, data);
        }

        [Fact]
        public void LoadsFromTheWebAndSavesToTheCache()
        {
            server.Body = Feed;
            PromotionManager manager = NewManager();
            manager.StartLoading();
            // The web result is also written to CachePath, which the test reads back with the same
            // XmlSerializer.
            RunUntil(manager.IsFinished);

            Assert.Equal("Web", manager.GetPromotionData().promotions[0].name);
            using (FileStream file = File.OpenRead(CachePath))
                Assert.Equal("Web", ((PromotionData)new XmlSerializer(typeof(PromotionData)).Deserialize(file)).promotions[0].name);
        }

        [Fact]
        public void ParsesEachKeyAndClampsTheIntervals()
        {
            server.Body = Feed;
            PromotionManager manager = NewManager();
            manager.StartLoading();
            RunUntil(manager.IsFinished);

            PromotionData data = manager.GetPromotionData();
            Assert.Equal(3600, data.cacheTimeToLive);
            Assert.Equal(2, data.interstitialSettings.initialAdCounterValue);
            Assert.Equal(5, data.interstitialSettings.initialProprietaryCounterValue);
            // adInterval 25 is clamped down to 10 and proprietaryAdInterval -3 is raised to 0,
            // while the other keys pass through unchanged.
            Assert.Equal(10, data.interstitialSettings.adInterval);
            Assert.Equal(0, data.interstitialSettings.proprietaryAdInterval);
            Assert.Equal("spring", data.campaignSettings.id);
            Assert.True(data.campaignSettings.enabled);
            Assert.Equal("Play", data.promotions[0].buttonText);
        }

        [Fact]
        public void FreshCacheLoadsWithoutTheWeb()
        {
            WriteCache(DateTime.Now);
            PromotionManager manager = NewManager();
            manager.StartLoading();

            // A fresh cache is used at once: the load has finished before any frame runs, and the
            // server has counted no request.
            Assert.True(manager.IsFinished());
            Assert.Equal("Cached", manager.GetPromotionData().promotions[0].name);
            Assert.Equal(0, server.Requests);
        }

        [Fact]
        public void ExpiredCacheReloadsFromTheWeb()
        {
            WriteCache(DateTime.Now.AddHours(-2));
            server.Body = Feed;
            PromotionManager manager = NewManager();
            manager.StartLoading();
            // An expired cache leaves the manager loading; it then fetches once from the web.
            Assert.True(manager.IsLoading());
            RunUntil(manager.IsFinished);

            Assert.Equal("Web", manager.GetPromotionData().promotions[0].name);
            Assert.Equal(1, server.Requests);
        }

        [Theory]
        [InlineData("")]
        [InlineData("{ not json")]
        [InlineData("{\"cacheTimeToLive\": \"soon\"}")]
        [InlineData(null)] // never answered: times out
        public void FailsThenRetriesAfterRetryTime(string body)
        {
            // Each row makes the first attempt fail: an empty reply, malformed JSON, a string
            // where the lifetime number belongs, or no reply at all when Body is null. For the
            // null case the timeout is cut to 0.5 so the failure comes quickly.
            server.Body = body;
            PromotionManager manager = NewManager(timeout: body == null ? 0.5f : 15, retryTime: 0.5f);
            manager.StartLoading();
            RunUntil(manager.IsFailed);
            // RunUntil can stop at its limit, so failure is asserted here; while the manager has
            // failed, its data is the failsafe object.
            Assert.True(manager.IsFailed());
            Assert.Same(manager.failsafePromotionData, manager.GetPromotionData());

            // The feed is fixed and the timeout restored. The 20 frames run without sleeps are
            // still inside the 0.5 retry time, so the manager stays failed; a later frame retries
            // and loads, making the second request.
            server.Body = Feed;
            manager.timeout = 15;
            EngineHost.Frames(20);
            Assert.True(manager.IsFailed());
            RunUntil(manager.IsFinished);
            Assert.Equal("Web", manager.GetPromotionData().promotions[0].name);
            Assert.Equal(2, server.Requests);
        }

        [Fact]
        public void FailsafeDataUntilFinishedOrInDebug()
        {
            server.Body = Feed;
            PromotionManager manager = NewManager();
            // Before loading, during loading and in debug mode GetPromotionData returns the
            // failsafe; only a finished load outside debug returns the web data.
            Assert.Same(manager.failsafePromotionData, manager.GetPromotionData());
            manager.StartLoading();
            Assert.Same(manager.failsafePromotionData, manager.GetPromotionData());
            RunUntil(manager.IsFinished);
            Assert.Equal("Web", manager.GetPromotionData().promotions[0].name);

            manager.debug = true;
            Assert.Same(manager.failsafePromotionData, manager.GetPromotionData());
        }
    }
}
