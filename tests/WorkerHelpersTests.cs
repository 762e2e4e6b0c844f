using System.Diagnostics;
using System.IO;
using solvoVo;
using Xunit;

namespace solvoVo.Tests
{
    public class WorkerHelpersTests
    {
        [Fact]
        public void CommandLineHistoryKeepsTheLastLinesInOrder()
        {
            CircleList list = new CircleList(3);
            list.AddInMas("a");
            list.AddInMas("b");
            Assert.Equal(new[] { "a", "b" }, list.GetMass());
            foreach (string line in new[] { "c", "d", "e", "f", "g" })
                list.AddInMas(line);
            Assert.Equal(new[] { "e", "f", "g" }, list.GetMass());
        }

        [Fact]
        public void BlankLinesStayOutOfTheHistory()
        {
            CircleList list = new CircleList(2);
            list.AddInMas("a");
            list.AddInMas(" \r\n");
            list.AddInMas("\n");
            Assert.Equal(new[] { "a" }, list.GetMass());
        }

        private static Process StartNamed(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "solvoVoTests");
            Directory.CreateDirectory(dir);
            string exe = Path.Combine(dir, name);
            if (!File.Exists(exe))
            {
                File.Copy("/bin/sleep", exe);
                Process.Start("chmod", "+x " + exe).WaitForExit();
            }
            return Process.Start(new ProcessStartInfo(exe, "60") { UseShellExecute = false });
        }

        [Fact]
        public void SecondProcessIsRecordedAndOnlyItIsEnded()
        {
            const string name = "solvotestjava";
            Process older = StartNamed(name);
            try
            {
                new AddRemoveSecondProc(name).AddId(); // another worker's process
                Process mine = StartNamed(name);
                AddRemoveSecondProc proc = new AddRemoveSecondProc(name);
                proc.AddId();
                proc.RemoveProc();
                Assert.True(mine.WaitForExit(5000));
                Assert.False(older.HasExited);
            }
            finally
            {
                older.Kill();
            }
        }

        [Fact]
        public void TwoUntrackedProcessesGoToTwoWorkers()
        {
            const string name = "solvotestpair";
            Process first = StartNamed(name), second = StartNamed(name);
            AddRemoveSecondProc one = new AddRemoveSecondProc(name), two = new AddRemoveSecondProc(name);
            one.AddId();
            two.AddId();
            one.RemoveProc();
            two.RemoveProc();
            Assert.True(first.WaitForExit(5000) && second.WaitForExit(5000));
        }
    }
}
