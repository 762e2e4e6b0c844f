using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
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
