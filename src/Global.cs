using System;
using System.Collections;
using System.Collections.Generic;
using System.Management;

namespace solvoVo
{
    public enum MinerEXE { Poclbm = 0, Phoenix = 1, Ufa32 = 2, Cgminer2 = 3, Cgminer = 4 }

    public enum FoldersMinerEnum { GPUPhoenix = 1, USBPhoenix = GPUPhoenix }

    public enum ColorUpdateSummary { Stopped, Applay, Start }

    public static class Global
    {
        public class MesLink
        {
            public string Mes = "";
            public string Link = "";
        }

        public delegate void ForErrorMesWhenWorkWithApi(string mes);
        public delegate void RefreshUserPayout(bool showLastDest, int id);
        public delegate void ForShowCgminerData(string line);
        public delegate void ForZeroCounterToRestart(bool zero);
        public delegate void ForShowFPGACount(int count);
        public delegate void StartStopBT_ClickDeleg();
        public delegate void ForCloseSettings();
        public delegate void ForReturnToDefault();
        public delegate void StartOptimalFunc(string user, string password, string pool, string port);
        public delegate bool SaveOrChangeNewTrigger(params int[] index);
        public delegate void DontSaveOrChangeNewTrigger();
        public delegate void ShowMesOverclock(string title, string mes, params int[] sizes);
        public delegate void NoExeCloseWind(string message);
        public delegate void HideRegistr();
        public delegate void NoPoclbm();
        public delegate void AddFromMinerInSummaryConsole(string line);
        public delegate void UpdateSummary();
        public delegate void ZeroPleaseWaitDeleg();
        public delegate void ZeroHowSecondNoConnect();
        public delegate void ChangePleaseWaitDeleg(string text, bool isPleaseWait);

        public static Hashtable AllPhrases = new Hashtable();

        // 0 poclbm, 1 phoenix, 2 DiabloMiner (java), 3 Ufasoft, 4 cgminer
        public static readonly string[] AllMinerExe = { "poclbm.exe", "phoenix.exe", "DiabloMiner-Windows.exe", "bitcoin-miner-64.exe", "cgminer.exe" };

        public static int ProcessorCount = Environment.ProcessorCount;
        public static List<string> NamesVideo = new List<string>();
        public static List<string> OpenClVersion = new List<string>();
        public static List<string> ArchitectName = new List<string>();
        public static List<string> DriverVersion = new List<string>();

        public static int PortForAPI_Cg = 4028;
        public static bool OnlyNvidiaAndNosSettings;
        public static bool NoVideoCardInsystem;
        public const int CountParam = 36;

        public static double[,] HashOptimal = new double[1, 1];
        public static int CountHashOptimal;

        public static string CurrentVersion = typeof(Global).Assembly.GetName().Version.ToString();
        public static bool IsGetNewVers { get; set; }
        public static string NamesolvoVoTask = "solvoVo";
        public static string AutorsolvoVoTask = "solvoVo";

        public static void FindVideoCards()
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_VideoController"))
                {
                    foreach (ManagementObject card in searcher.Get())
                    {
                        NamesVideo.Add(Convert.ToString(card["Name"]));
                        ArchitectName.Add(Convert.ToString(card["VideoProcessor"]));
                        DriverVersion.Add(Convert.ToString(card["DriverVersion"]));
                        OpenClVersion.Add("");
                    }
                }
            }
            catch (Exception)
            {
                LogFile.Add("FindVideoCards", 1);
            }
            HashOptimal = new double[1, Math.Max(1, NamesVideo.Count)];
            NoVideoCardInsystem = NamesVideo.TrueForAll(n => !(n.Contains("AMD") || n.Contains("ATI") || n.Contains("Radeon") || n.Contains("NVIDIA")));
        }
    }
}
