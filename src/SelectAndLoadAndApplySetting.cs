using System;
using System.Collections.Generic;
using System.IO;

namespace solvoVo
{
    // Keeps every worker's settings, identity and auto-start flag, and Global.IsGetNewVers, in one file beside the program
    public class SelectAndLoadAndApplySetting
    {
        private static SelectAndLoadAndApplySetting instance;

        public MainWindow FormXAML;

        private string PathSettings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.txt");

        public static SelectAndLoadAndApplySetting GetInstance()
        {
            if (instance == null)
                instance = new SelectAndLoadAndApplySetting();
            return instance;
        }

        public void Save(List<MinerSettings> workers)
        {
            try
            {
                List<string> lines = new List<string> { Global.IsGetNewVers ? "1" : "0" };
                foreach (MinerSettings worker in workers)
                {
                    lines.Add(worker.GetSettings());
                    lines.Add(worker.GetIdentity());
                    lines.Add(worker.AutoCheck.IsChecked == true ? "1" : "0");
                }
                File.WriteAllLines(PathSettings, lines);
            }
            catch (Exception)
            {
                LogFile.Add("SelectAndLoadAndApplySetting.Save", 1);
            }
        }

        // false when nothing was saved
        public bool LoadAndApply(List<MinerSettings> workers)
        {
            try
            {
                if (!File.Exists(PathSettings))
                    return false;
                string[] lines = File.ReadAllLines(PathSettings);
                Global.IsGetNewVers = lines[0] == "1";
                for (int i = 0; i < workers.Count && 3 * i + 3 < lines.Length; i++)
                {
                    workers[i].SetSettings(lines[3 * i + 1]);
                    workers[i].SetIdentity(lines[3 * i + 2]);
                    if (lines[3 * i + 3] == "1")
                    {
                        workers[i].CheckCheck();
                        WorkWithSummaryList.CheckAutoStart(workers[i].NumberInSummaryList, true);
                        workers[i].StartStopBT_Click(workers[i], null);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                LogFile.Add("SelectAndLoadAndApplySetting.LoadAndApply", 1);
                return false;
            }
        }

        public void Forget()
        {
            try
            {
                File.Delete(PathSettings);
            }
            catch (Exception)
            {
                LogFile.Add("SelectAndLoadAndApplySetting.Forget", 1);
            }
        }
    }
}
