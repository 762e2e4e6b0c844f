using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using solvoVo;
using Xunit;

namespace solvoVo.Tests
{
    public class SummaryAndLogTests
    {
        private static WorkerInSummary Row(string name)
        {
            return new WorkerInSummary { Name = name, ButtonContent = "Start", Share_Stale = "0 ( 0 )" };
        }

        [Fact]
        public void RowsGetSuccessiveIndexesAndChangesLandOnTheirRow()
        {
            int first = WorkWithSummaryList.AddInListAndReturnLastIndex(Row("summary A"));
            int second = WorkWithSummaryList.AddInListAndReturnLastIndex(Row("summary B"));
            Assert.Equal(first + 1, second);

            WorkWithSummaryList.AddBalance(second, 0.25);
            WorkWithSummaryList.CheckAutoStart(second, true);
            // a tab's update carries neither name nor balance
            WorkWithSummaryList.ChangeInList(new WorkerInSummary { ButtonContent = "Stop", HashDoub = 400, Share_Stale = "3 ( 1 )", Accepted = 3, Rejected = 1, IsAutoStart = true }, "summary B");

            var rows = WorkWithSummaryList.Read();
            Assert.Equal("summary B", rows[second].Name);
            Assert.Equal(0.25, rows[second].Balance);
            Assert.Equal("Stop", rows[second].ButtonContent);
            Assert.Equal(400, rows[second].HashDoub);
            Assert.True(rows[second].IsAutoStart);
            Assert.Equal("Start", rows[first].ButtonContent);
            Assert.Equal(0, rows[first].Balance);
            Assert.False(rows[first].IsAutoStart);
        }

        [Fact]
        public void AChangeForAnUnknownNameChangesNoRow()
        {
            int index = WorkWithSummaryList.AddInListAndReturnLastIndex(Row("summary C"));
            WorkWithSummaryList.ChangeInList(new WorkerInSummary { ButtonContent = "Stop" }, "no such worker");
            Assert.Equal("Start", WorkWithSummaryList.Read()[index].ButtonContent);
        }

        [Fact]
        public void InfoAndErrorLinesReachTheLogFile()
        {
            string info = "info " + Guid.NewGuid(), error = "error " + Guid.NewGuid();
            LogFile.Add(info);
            LogFile.Add(error, 1);
            string[] lines = File.ReadAllLines(LogFile.PathLog);
            Assert.Contains(lines, l => l.EndsWith(" " + info) && !l.Contains("ERROR"));
            Assert.Contains(lines, l => l.EndsWith("ERROR " + error));
        }

        [Fact]
        public void ThePhraseFileHoldsEveryKeyTheCodeReads()
        {
            new LangCl();
            string src = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(src, "src")))
                src = Path.GetDirectoryName(src.TrimEnd(Path.DirectorySeparatorChar));
            var keys = Directory.GetFiles(Path.Combine(src, "src"), "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), "AllPhrases\\[\"(\\w+)\"\\]").Cast<Match>())
                .Select(m => m.Groups[1].Value).Distinct().ToList();
            Assert.True(keys.Count > 100);
            Assert.DoesNotContain(keys, k => !(Global.AllPhrases[k] is string));
        }
    }
}
