/*
 * Settings panel for one miner worker, built as a WPF user control. The large constructor
 * subscribes the main window callbacks, resets its setting arrays and looks for the miner
 * executables on disk. It then fills the device and thread lists and adds a row for this worker to
 * the shared summary list, keeping the row's index. Calls back to the main window go through small
 * On wrappers that test each event for null first. Helper failures are rethrown with the helper's
 * name and logged by the constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Diagnostics;
using System.Windows.Media.Animation;
using Loya.Dameer;
using System.Threading;
using System.Collections.Generic;
using System.Web;


namespace solvoVo
{
    public partial class MinerSettings : UserControl
    {


        #region Fields
        /// <summary>
        /// These events stay null when the constructor is given null delegates, so every place that
        /// raises them tests for null first.
        /// </summary>
        private event Global.NoExeCloseWind CloseMainWind;
        private event Global.HideRegistr HideRegistrInMainWind;
        private event Global.NoPoclbm SetNoPoclbm;
        private event Global.AddFromMinerInSummaryConsole AddInGlobalConsole;        
        private event Global.UpdateSummary UpdateSummary;
        private event Global.ZeroPleaseWaitDeleg PleaseWaitEvent;
        private event Global.ZeroHowSecondNoConnect ZeroHow;
        private event Global.ChangePleaseWaitDeleg ChangeWaitEvent;  

        /// <summary>
        /// Capacity of ListAllCommand: the newest 300 non-blank lines are kept.
        /// </summary>
        private const int HowManyLinesInComLineCB = 300;    
        private const string Ufa64Exe = "bitcoin-miner-64.exe";    
   
        public int NumberInSummaryList = -1;
        public string NameWorkerInSummaryList = "";
        private string ForShowShares = "{0} ( {1} )";
        

        private bool[] VectorsBMas = new bool[2];

        private int[] AggressionLMas = new int[3];
        private int[] WorksizeLMasInt = new int[3];     
        /// <summary>
        /// Powers of two from 1 to 1024.
        /// </summary>
        public int[] SizeWork = new int[] { 1, 2, 4, 8, 16, 32, 64, 128, 256, 512, 1024 };
        /// <summary>
        /// Only TimeFallBack is initialised to -1; PlatformNumb and DeviceNumb start at 0.
        /// </summary>
        private int PlatformNumb, DeviceNumb, TimeFallBack = -1;
       
        private string UserPrL = "", PasswPrL = "", PoolPrL = "", PortPrL = "", UserSecL = "", PasswSecL = "", PoolSecL = "", PortSecL = "";
   
        private System.Collections.Generic.List<int> AllDevCgminer = new System.Collections.Generic.List<int>();
    
        private int GetWorkInSecPoclbm = 5;
        public int NumberVideoGlobal = -1;
        public string WorkerName;

        private int TempVideoUfaL;
        private int NumbThrCPUL;
        private bool DontUseVideoUfaL;
        private bool IsProxy;
        private string VectorsDiabloL;
        private string ProxyIpTextL;
        private string PortProxyL;
        private int DeviceSelectItem;
        public string CurMiner;
        private string CurFolder;
        private bool FastLoopB;
        private bool HD5B;
        private bool VectorsB;
        private string DeviceL;
        private string AggressionL;
        private string KernelL;
        private string WorksizeL;
        private string TolerL;
        private string FallBackL;
        private int KernelPhoenixInt;
        private bool IsOptimal;
        private bool IsStart;
        private string Accept;
        private ulong AcceptTotal;
        private ulong RejTotal;
        private ulong AcceptCur;
        private ulong RejCur;
        private int ProblemBitcoinRPCLoc;
        private bool EmailYetSend;
        private bool mailSent;
        private Thread MainThread;
        private Process MainProc;
        private int AffinityMask;
        private System.Threading.Timer updateTimer;
        private int CounterMinDoRestart;
        private API_cgminer API_Cgminer_obj;
        private bool CloseApp;
        private byte CountSymbInAddress;
        private System.Threading.Timer updateTimerBalance;
        private int Kernel_Cg_int;
        private int Vector_Cg_int;
        private bool Proxy_Cg_Gl;
        private string temp;
        private bool IsMouseLBDownIntens;
        private bool IsValueChangeIntens;
        private bool FailOver_Cg_Gl;
        private bool NetDelay_Cg_Gl;
        private bool NoPool_Cg_Gl;
        private bool NoRestartGPU_Cg_Gl;
        private bool DefaultIntens;
        private bool DEFAULTSettings_Cg;
        private bool EnableCPU;
        private bool IsScrypt;
        private int CPUThreadsCount;
        public static string CurrentPool;
        private int TolerPoclbmInt;
        private string AllArgumentGl;
        private bool AlwaysClose;
        private int CountFPGAGl;
        private ulong HardErrorTotal;

        private CircleList ListAllCommand = new CircleList(HowManyLinesInComLineCB);
        private object ForLockAffinityMask = new object();
        private TimeSpan timerUpdateRate = TimeSpan.FromMinutes(1);
        private object forLock = new object();
        private int AmountMinAfterRestart = 5;
        /// <summary>
        /// Claims one running java process for this worker through the id list that
        /// AddRemoveSecondProc shares across instances.
        /// </summary>
        private AddRemoveSecondProc JavaProc = new AddRemoveSecondProc("java");
        private string CurPool = "";
        private TimeSpan timerUpdateBalance = TimeSpan.FromMinutes(1);
        private PoolAdrWork PoolAndAddressCurLoc = new PoolAdrWork();
        private string FolderWithAllMiner = "Miners";
        /// <summary>
        /// Position i must match Global.AllMinerExe[i], because CheckMinerExe pairs the two arrays
        /// by index to build each executable path.
        /// </summary>
        private string[] FoldersMiner = new string[] { "Poclbm", "Phoenix", "DiabloMiner", "Ufasoft", "Cgminer" };
        private string[] LastAt = new string[] { "last at", "последняя в", "letzte um" };
        private string[] CommandHashMS = new string[] { "n/a" };
        private string ReadySt = "Please wait";
        private string[] CommandForGetDevice = new string[] { "-d9999", "-u http://a:v@b:1/ -k phatk2 DEVICE=99" };
        private int Worksize_Cg_int = 7;
        private string Kernel_Cg_Gl = "poclbm";
        private int Worksize_Cg_Gl = 128;
        private int Vector_Cg_Gl = 1;
        private string ProxyIpTextB_Cg_Gl = "";
        private string PortProxyTextB_Cg_Gl = "";
        private int Intensity_Cg_Gl = -11;
        private int Queue_Cg_Gl = -1;
        private int GPUThread_Cg_Gl = -1;
        private string TempTarget_Cg_Gl = "";
        private string TempOverHeat_Cg_Gl = "";
        private string TempCutOff_Cg_Gl = "";
        private string Engine_Cg_Gl = "";
        private int RefreshTime_Cg_Gl = -1;
        private string ExtraFlags_Cg_Gl = "";
        private int SavedIntens = -11;
        private string[] AllEmails = new string[] { "gmail.com", "mail.ru" };
        private string[] Servers = new string[] { "smtp.gmail.com", "smtp.mail.ru" };
        private string[] Ports = new string[] { "587", "587" };
        private string defaultST = "default";
        private string sepGl = ";:;";
        private bool ShowStartCG = true;
        private string[] LineDiablo = new string[] { "mhash:", "accept:", "reject:" };

        #endregion 

        /// <summary>
        /// Builds the control without any callbacks, so no summary row is added and
        /// NumberInSummaryList stays -1.
        /// </summary>
        public MinerSettings()
        {
            InitializeComponent();
        }

        #region Big Constructor

        /// <summary>
        /// The order matters: the close and no-poclbm callbacks are subscribed before Load because
        /// CheckMinerExe may raise them, and FillDeviceCB runs only after Load has filled the miner
        /// list.
        /// </summary>
        public MinerSettings(Global.NoExeCloseWind closeMain, int number, Global.HideRegistr hideReg, Global.NoPoclbm noPoclbm,
                             string workerName, Global.AddFromMinerInSummaryConsole addInCons, Global.UpdateSummary delUpdate,
                             bool flag, Global.ZeroPleaseWaitDeleg pleaseWait, Global.ZeroHowSecondNoConnect zeroHow,
                             Global.ChangePleaseWaitDeleg changeWait)
        {
            try
            {
                InitializeComponent(); 
                PleaseWaitEvent += pleaseWait;
                ZeroHow += zeroHow;
                ChangeWaitEvent += changeWait;
                InitMasWorkSizeAndAgr();
                SetCombo();
                KnowSeparatorDouble();
                ChangeLanguage();

                CloseMainWind += closeMain;
                HideRegistrInMainWind += hideReg;
                SetNoPoclbm += noPoclbm;
                AddInGlobalConsole += addInCons;

                NumberVideoGlobal = number;
                Load();
                FillDeviceCB();

                WorkerName = workerName;
                AddInSummaryList(workerName);
                SetVectors();              

                UpdateSummary += delUpdate;
                // CheckCheck runs only when the caller passes true for flag.
                if (flag)
                {
                    CheckCheck();
                }
                InitCountCPU();
                FillThreadMining();
            }
            catch (System.Exception d)
            {
                // Every failure is logged and swallowed, so the control can come back only partly
                // set up, for example with no summary row when AddInSummaryList threw.
                LogFile.Add(d.Message, 1);
            }
        }

        /// <summary>
        /// Offers 1 to ProcessorCount threads in both lists and selects the highest. With 4
        /// processors the items are 1 to 4, and index 3, the value 4, is selected.
        /// </summary>
        private void FillThreadMining()
        {
            for (int i = 0; i < Global.ProcessorCount; i++)
            {
                CountThreadCPUMiningCB.Items.Add(i + 1);
                NumbThrCB.Items.Add(i + 1);
            }
            CountThreadCPUMiningCB.SelectedIndex = CountThreadCPUMiningCB.Items.Count - 1;
            NumbThrCB.SelectedIndex = NumbThrCB.Items.Count - 1;
        }

        /// <summary>
        /// Hides each CH box whose number exceeds the processor count. With 6 processors CH_7 to
        /// CH_12 are hidden and CH_2 to CH_6 stay visible; no box below CH_2 is touched.
        /// </summary>
        private void InitCountCPU()
        {
            int count = Global.ProcessorCount;
            if (count < 12)
            {
                CH_12.Visibility = System.Windows.Visibility.Hidden;
                if (count < 11) { CH_11.Visibility = System.Windows.Visibility.Hidden; }
            }
            if (count < 10)
            {
                CH_10.Visibility = System.Windows.Visibility.Hidden;
                if (count < 9) { CH_9.Visibility = System.Windows.Visibility.Hidden; }
            }
            if (count < 8)
            {
                CH_8.Visibility = System.Windows.Visibility.Hidden;
                if (count < 7) { CH_7.Visibility = System.Windows.Visibility.Hidden; }
            }
            if (count < 6)
            {
                CH_6.Visibility = System.Windows.Visibility.Hidden;
                if (count < 5) { CH_5.Visibility = System.Windows.Visibility.Hidden; }
            }
            if (count < 4)
            {
                CH_4.Visibility = System.Windows.Visibility.Hidden;
                if (count < 3) { CH_3.Visibility = System.Windows.Visibility.Hidden; }
            }
            if (count < 2)
            {
                CH_2.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Starts with vectors on: both VectorsBMas entries, the checkbox and VectorsB are all set
        /// to true.
        /// </summary>
        private void SetVectors()
        {
            for (int f = 0; f < VectorsBMas.Length; f++)
            {
                VectorsBMas[f] = true;
            }
            VectorsCH.IsChecked = VectorsB = true;
        }

        /// <summary>
        /// Fills every slot of both three-element arrays with -1; the constructor calls this before
        /// any settings are loaded.
        /// </summary>
        private void InitMasWorkSizeAndAgr()
        {
            for (int f = 0; f < WorksizeLMasInt.Length; f++)
            {
                WorksizeLMasInt[f] = -1;
            }

            for (int f = 0; f < AggressionLMas.Length; f++)
            {
                AggressionLMas[f] = -1;
            }
        }

        /// <summary>
        /// Builds a zeroed summary row captioned like the start/stop button and stores the index it
        /// gets in NumberInSummaryList.
        /// </summary>
        private void AddInSummaryList(string workerName)
        {
            try
            {
                WorkerInSummary worker = new WorkerInSummary();
                worker.ButtonContent = StartStopBT.Content.ToString();
                worker.HashDoub = 0;
                worker.IsAutoStart = false;
                NameWorkerInSummaryList = worker.Name = workerName;
                worker.Share_Stale = "0 ( 0 )";
                worker.Balance = 0;
                NumberInSummaryList = WorkWithSummaryList.AddInListAndReturnLastIndex(worker);
            }
            catch (System.Exception)
            {
                // The original message and inner exception are not kept; only the method name
                // reaches the constructor's log.
                throw new System.Exception("AddInSummaryList");
            }
        }

        /// <summary>
        /// An extra select-all entry comes first only for the Ufa32 and Cgminer miners, so in that
        /// case the card names start at index 1.
        /// </summary>
        private void FillDeviceCB()
        {
            try
            {
                if (DeviceCB.Items.Count != 0)
                {
                    DeviceCB.Items.Clear();
                }
                string Tab = "";
                if ((CurMiner == Global.AllMinerExe[(int)MinerEXE.Ufa32]) || (CurMiner == Global.AllMinerExe[(int)MinerEXE.Cgminer]))
                {
                    DeviceCB.Items.Add(Global.AllPhrases["Select_All_MinerUC_Text"].ToString());
                }

                if (Global.NamesVideo != null && Global.NamesVideo.Count != 0)
                {
                    foreach (string name in Global.NamesVideo)
                    {
                        DeviceCB.Items.Add(name + Tab);
                        // Each name gets one more trailing space than the one before, so identical
                        // card names stay separate entries; for example, two cards both named X
                        // become X and X followed by one space.
                        Tab += " ";
                    }
                }

                // Restores DeviceSelectItem unless it is -1, in which case the first entry is
                // selected.
                DeviceCB.SelectedIndex = DeviceSelectItem != -1 ? DeviceSelectItem : 0;
            }
            catch (System.Exception d)
            {
                throw new System.Exception("FillDeviceCB: " + d.Message, d);
            }
        }

        /// <summary>
        /// Wraps any failure with the method name and keeps the original as the inner exception.
        /// </summary>
        private void Load()
        {
            try
            {
                CheckMinerExe();
                TimeFallBackCB.SelectedIndex = 0;
            }
            catch (System.Exception d)
            {
                throw new System.Exception("Miner.Load: " + d.Message, d);
            }

        }

        /// <summary>
        /// Looks for each miner under Miners\&lt;folder&gt;\&lt;exe&gt; next to the entry assembly
        /// and lists the ones it finds without the .exe suffix.
        /// </summary>
        private void CheckMinerExe()
        {
            string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
            for (int i = 0; i < FoldersMiner.Length; i++)
            {
                if (System.IO.File.Exists(path + "\\" + FolderWithAllMiner + "\\" + FoldersMiner[i] + "\\" + Global.AllMinerExe[i]))
                    ExeCB.Items.Add(Global.AllMinerExe[i].Replace(".exe", ""));
            }
            // Compares against the name with .exe stripped, the same way the items were added
            // above; a missing Poclbm raises SetNoPoclbm.
            if (!ExeCB.Items.Contains(Global.AllMinerExe[(int)MinerEXE.Poclbm].Replace(".exe", "")) && SetNoPoclbm != null)
                SetNoPoclbm();
            // With no miner found, the main window is asked to close and nothing is selected, so
            // no selection logic runs for ExeCB.
            if (ExeCB.Items.Count == 0)
            {
                if (CloseMainWind != null)
                    CloseMainWind(Global.AllPhrases["No_Miner_Text"].ToString());
                return;
            }
            ExeCB.SelectedIndex = 0;
        }

        #region Events for the main window
        private void OnMiningStarting()
        {
            if (ZeroHow != null)
                ZeroHow();
            if (ChangeWaitEvent != null)
                ChangeWaitEvent(WorkerName + ": " + ReadySt, true);
        }

        private void OnMiningStopping()
        {
            if (ZeroHow != null)
                ZeroHow();
        }

        private void OnHidePayout()
        {
            if (HideRegistrInMainWind != null)
                HideRegistrInMainWind();
        }

        private void OnCloseApp(string message)
        {
            if (CloseMainWind != null)
                CloseMainWind(message);
        }

        /// <summary>
        /// Uses the same event as OnMiningStarting, but passes false so the error is told apart
        /// from the waiting text.
        /// </summary>
        private void OnShowError(string message)
        {
            if (ChangeWaitEvent != null)
                ChangeWaitEvent(WorkerName + ": " + message, false);
        }

        /// <summary>
        /// Every output line goes to the global console, prefixed with the worker name.
        /// PleaseWaitEvent fires for every line except the ReadySt text itself.
        /// </summary>
        private void OnNewOutputLine(string line)
        {
            if (AddInGlobalConsole != null)
                AddInGlobalConsole(WorkerName + "  " + line);
            if (PleaseWaitEvent != null && line != ReadySt)
                PleaseWaitEvent();
        }

        private void OnUpdateSummary()
        {
            if (UpdateSummary != null)
                UpdateSummary();
        }
        #endregion

        #endregion

         #region Separator

        private string oldSepDouble;

        private string newSepDouble;

        /// <summary>
        /// newSepDouble is the current culture's decimal separator, and oldSepDouble is the other
        /// of comma and point. For example, a culture using a comma gives a new comma and an old
        /// point. Any other separator leaves oldSepDouble at its earlier value.
        /// </summary>
        private void KnowSeparatorDouble()
        {
            try
            {  
                newSepDouble = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                 if (newSepDouble == ",")
                {
                    oldSepDouble = ".";
                }
                else if (newSepDouble == ".")
                {
                    oldSepDouble = ",";
                }
            }
            catch (System.Exception d)
            {
                throw new System.Exception(d.Message + " KnowSeparatorDouble");
            }
        }

        #endregion 
    }
}
