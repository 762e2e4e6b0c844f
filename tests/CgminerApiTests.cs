using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using CgminerStandIn;
using solvoVo;
using Xunit;

namespace solvoVo.Tests
{
    public class CgminerApiTests
    {
        private readonly BlockingCollection<string> Replies = new BlockingCollection<string>();
        private int Zeroed;
        private int Switched;

        static CgminerApiTests()
        {
            Global.PortForAPI_Cg = 14028;
        }

        // the port the next API_cgminer polls: cgminer's base port plus one per API_cgminer made before
        private static int NextPort()
        {
            return Global.PortForAPI_Cg + (int)typeof(API_cgminer).GetField("portOffset", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        private API_cgminer Connect()
        {
            return new API_cgminer(line => Replies.Add(line), zero => { if (zero) Interlocked.Increment(ref Zeroed); },
                                   count => { }, () => Interlocked.Increment(ref Switched));
        }

        private string WaitFor(Func<string, bool> wanted)
        {
            string line;
            while (Replies.TryTake(out line, TimeSpan.FromSeconds(15)))
                if (wanted(line))
                    return line;
            throw new TimeoutException("no such devs reply");
        }

        [Fact]
        public void DevsReplyReachesTheDataHandlerAndZeroesTheRestartCounter()
        {
            CgminerApi cgminer = new CgminerApi(NextPort(), 2, 1);
            cgminer.Start();
            API_cgminer api = Connect();
            try
            {
                string line = WaitFor(l => true);
                Assert.StartsWith("STATUS=S", line);
                Assert.Contains("GPU=1,Enabled=Y,Status=Alive", line);
                Assert.Contains("PGA=0,Enabled=Y,Status=Alive", line);
                WaitFor(l => true); // the counter is zeroed after each reply is handed on
                Assert.True(Zeroed > 0);
            }
            finally
            {
                api.StopAll();
                cgminer.Stop();
            }
        }

        [Fact]
        public void IntensityChangesReachOneCardOrEveryCard()
        {
            CgminerApi cgminer = new CgminerApi(NextPort(), 2, 0);
            cgminer.Start();
            API_cgminer api = Connect();
            try
            {
                WaitFor(l => true);
                api.ChangeIntensity(1, 7);
                WaitFor(l => l.Contains("Intensity=7"));
                Assert.Equal(new[] { 0, 7 }, cgminer.Devices.Select(d => d.Intensity));

                api.ChangeIntensity(2, 5, true);
                WaitFor(l => !l.Contains("Intensity=7"));
                Assert.Equal(new[] { 5, 5 }, cgminer.Devices.Select(d => d.Intensity));
            }
            finally
            {
                api.StopAll();
                cgminer.Stop();
            }
        }

        // cgminer's answers, each devs reply in two parts; each intensity connection is held until the client closes it
        private static void ServeInParts(TcpListener listener, CgminerApi cgminer, ConcurrentQueue<bool> closedByClient)
        {
            new Thread(() =>
            {
                while (true)
                {
                    try
                    {
                        using (TcpClient client = listener.AcceptTcpClient())
                        {
                            NetworkStream stream = client.GetStream();
                            byte[] buf = new byte[1024];
                            string request = Encoding.UTF8.GetString(buf, 0, stream.Read(buf, 0, buf.Length));
                            byte[] answer = Encoding.UTF8.GetBytes(cgminer.Answer(request) + "\0");
                            int first = request == "devs" ? answer.Length / 2 : answer.Length;
                            stream.Write(answer, 0, first);
                            Thread.Sleep(200);
                            stream.Write(answer, first, answer.Length - first);
                            if (request.StartsWith("gpuintensity"))
                            {
                                stream.ReadTimeout = 5000;
                                try { closedByClient.Enqueue(stream.Read(buf, 0, 1) == 0); }
                                catch (IOException) { closedByClient.Enqueue(false); }
                            }
                        }
                    }
                    catch (IOException) { } // the client went away in the middle
                    catch (Exception) { return; } // the listener is stopped
                }
            }) { IsBackground = true }.Start();
        }

        [Fact]
        public void RepliesInPartsAreReadWholeAndEachConnectionIsClosed()
        {
            int port = NextPort();
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            ConcurrentQueue<bool> closed = new ConcurrentQueue<bool>();
            ServeInParts(listener, new CgminerApi(port, 2, 0), closed);
            API_cgminer api = Connect();
            try
            {
                string line = WaitFor(l => true);
                Assert.StartsWith("STATUS=S", line);
                Assert.Contains("|GPU=1,Enabled=Y,Status=Alive", line);
                Assert.EndsWith("Intensity=0|\0", line); // whole, and not padded out with NULs

                api.ChangeIntensity(2, 5, true);
                WaitFor(l => l.Contains("Intensity=5"));
                Assert.Equal(new[] { true, true }, closed);
            }
            finally
            {
                api.StopAll();
                listener.Stop();
            }
        }

        [Fact]
        public void TwentyFailedPollsSwitchToPoclbmWhenOnlyNvidia()
        {
            Global.OnlyNvidiaAndNosSettings = true;
            API_cgminer api = Connect();
            try
            {
                for (int s = 0; s < 60 && Switched == 0; s++)
                    Thread.Sleep(1000);
                Assert.Equal(1, Switched);
                Assert.Empty(Replies);
            }
            finally
            {
                api.StopAll();
                Global.OnlyNvidiaAndNosSettings = false;
            }
        }
    }
}
