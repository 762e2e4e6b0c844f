using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace solvoVo
{
    public partial class MainWindow : Window
    {
        private List<MinerSettings> Workers = new List<MinerSettings>();
        private ControlVideo Overclock;
        private PayOutWind payOutWind;
        private SettingsWind settingsWind;
        private CgminerSettingsWindow cgminerWind;
        private MesWindow mesWind;
        private bool IsPoclbm = true;
        private bool IsClosing;
        private bool IsPleaseWait;

        public MainWindow()
        {
            InitializeComponent();
            SelectAndLoadAndApplySetting.GetInstance().FormXAML = this;
            PasswordL.Text = Global.AllPhrases["Password_MinerUC_Text"].ToString();
            PayoutBT.Content = Global.AllPhrases["Payout_Text"].ToString();
            SettingsBT.Content = Global.AllPhrases["Sheduler_Title_Settings_Text"].ToString();
            Overclock = new ControlVideo(ShowMes);
            OverclockTab.Content = Overclock;
            CreateWorkers();
            if (!SelectAndLoadAndApplySetting.GetInstance().LoadAndApply(Workers))
                FirstStart();
            RefreshSummary();
            // keeps the summary current with the rates, shares and balances that the workers write (starts at once)
            new DispatcherTimer(TimeSpan.FromSeconds(2), DispatcherPriority.Background, (s, e) => RefreshSummary(), Dispatcher);
        }

        // one worker tab per video card, one tab when there is none
        private void CreateWorkers()
        {
            for (int i = 0; i < Math.Max(1, Global.NamesVideo.Count); i++)
            {
                string name = "Worker " + (i + 1);
                MinerSettings worker = new MinerSettings(CloseWithMessage, i, HidePayout, NoPoclbm, name, AddInSummaryConsole, RefreshSummary,
                                                         false, ZeroPleaseWait, ClearStatus, ShowStatus);
                Workers.Add(worker);
                MainTabControl.Items.Insert(i + 1, new TabItem { Header = name, Content = worker });
            }
        }

        // no saved settings: every worker starts on cgminer, falling back to poclbm where only NVIDIA cards are;
        // with several cards worker i mines card i
        private void FirstStart()
        {
            Global.OnlyNvidiaAndNosSettings = IsPoclbm && Global.NamesVideo.Count != 0 && Global.NamesVideo.TrueForAll(n => n.Contains("NVIDIA"));
            for (int i = 0; i < Workers.Count; i++)
            {
                Workers[i].SetCgminerExe();
                if (Workers.Count > 1)
                    Workers[i].DeviceCB.SelectedIndex = i + 1; // index 0 is "All devices"
            }
        }

        private void ShowMes(string title, string mes, params int[] sizes)
        {
            mesWind = new MesWindow(title, mes, sizes);
            mesWind.Show();
        }

        private void CloseWithMessage(string message)
        {
            if (IsClosing)
                return;
            IsClosing = true;
            ShowMes(Global.AllPhrases["Title_Message_Window_Text"].ToString(), message);
            Dispatcher.BeginInvoke(new Action(Close));
        }

        private void HidePayout()
        {
            if (payOutWind != null && payOutWind.IsVisible)
                payOutWind.Close();
        }

        private void NoPoclbm()
        {
            IsPoclbm = false;
        }

        private void AddInSummaryConsole(string line)
        {
            SummaryConsoleTB.AppendText(line + "\n");
            SummaryConsoleTB.ScrollToEnd();
            RefreshSummary();
        }

        private void RefreshSummary()
        {
            SummaryDG.ItemsSource = WorkWithSummaryList.Read();
        }

        private void ClearStatus()
        {
            StatusTB.Text = "";
        }

        private void ZeroPleaseWait()
        {
            if (IsPleaseWait)
                ClearStatus();
        }

        // a worker's "please wait" or its miner's error
        private void ShowStatus(string text, bool isPleaseWait)
        {
            StatusTB.Text = text;
            IsPleaseWait = isPleaseWait;
        }

        private void ReturnToDefault()
        {
            foreach (MinerSettings worker in Workers)
            {
                worker.StopFromMainWin();
                MainTabControl.Items.Remove(worker.Parent);
            }
            Workers.Clear();
            WorkWithSummaryList.Clear();
            SelectAndLoadAndApplySetting.GetInstance().Forget();
            CreateWorkers();
            FirstStart();
            RefreshSummary();
        }

        private void StartOptimal(string user, string password, string pool, string port)
        {
            foreach (MinerSettings worker in Workers)
                worker.StartOptimal(user, password, pool, port);
        }

        private void PayoutBT_Click(object sender, RoutedEventArgs e)
        {
            HidePayout();
            payOutWind = new PayOutWind(EmailTB.Text, PasswordPB.Password);
            payOutWind.Show();
        }

        private void SettingsBT_Click(object sender, RoutedEventArgs e)
        {
            if (settingsWind != null && settingsWind.IsVisible)
                settingsWind.Close();
            settingsWind = new SettingsWind(ReturnToDefault, StartOptimal);
            settingsWind.Show();
        }

        private void CgminerBT_Click(object sender, RoutedEventArgs e)
        {
            MainTabControl.IsEnabled = false;
            cgminerWind = new CgminerSettingsWindow();
            cgminerWind.Show();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            IsClosing = true;
            SelectAndLoadAndApplySetting.GetInstance().Save(Workers);
            foreach (MinerSettings worker in Workers)
                worker.StopFromMainWin();
            Overclock.Destroy();
        }
    }
}
