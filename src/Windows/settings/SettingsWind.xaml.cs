using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Win32.TaskScheduler;
using Loya.Dameer;
using System.Diagnostics;
using System.Globalization;
using System.ComponentModel;
using System.Reflection;
using Microsoft.Win32;
using Trigger = Microsoft.Win32.TaskScheduler.Trigger;

namespace solvoVo
{
    /// <summary>
    /// Interaction logic for SettingsWind.xaml
    /// </summary>
    public partial class SettingsWind : Window
    {
        Global.ForReturnToDefault cs;
        Global.StartOptimalFunc ct;
        ResetToDefaultWind resetWind;
        bool IsValidCB;
        volatile bool IsSaveNewTrigger;
        List<Trigger> MasAllTrigger = new List<Trigger>();
        byte CheckedDaysOfWeek;
        MesWindow mesWind;
        bool IsNewTask;
        int PreviousIndex = -1;
        int CurrentIndex = -1;
        string KeyMinerInReg = "solvoVo";
        bool UP;
        bool DOWN;
        OptimalWindows optimalWindows;

        private event Global.ForReturnToDefault EventReturnToDefault
        {
            add
            {
                Global.ForReturnToDefault preHand;
                Global.ForReturnToDefault curHand = cs;

                do
                {
                    preHand = curHand;
                    Global.ForReturnToDefault newHand = (Global.ForReturnToDefault)Delegate.Combine(preHand, value);
                    curHand = System.Threading.Interlocked.CompareExchange(ref cs, newHand, preHand);
                }
                while (curHand != preHand);
            }
            remove
            {
                Global.ForReturnToDefault preHand;
                Global.ForReturnToDefault curHand = cs;

                do
                {
                    preHand = curHand;
                    Global.ForReturnToDefault removedHand = (Global.ForReturnToDefault)Delegate.Remove(preHand, value);
                    curHand = System.Threading.Interlocked.CompareExchange(ref cs, removedHand, preHand);
                }
                while (curHand != preHand);

            }
        }

        private event Global.StartOptimalFunc EventOptimalFunc
        {
            add
            {
                Global.StartOptimalFunc preHand;
                Global.StartOptimalFunc curHand = ct;

                do
                {
                    preHand = curHand;
                    Global.StartOptimalFunc newHand = (Global.StartOptimalFunc)Delegate.Combine(preHand, value);
                    curHand = System.Threading.Interlocked.CompareExchange(ref ct, newHand, preHand);
                }
                while (curHand != preHand);
            }
            remove
            {
                Global.StartOptimalFunc preHand;
                Global.StartOptimalFunc curHand = ct;

                do
                {
                    preHand = curHand;
                    Global.StartOptimalFunc removedHand = (Global.StartOptimalFunc)Delegate.Remove(preHand, value);
                    curHand = System.Threading.Interlocked.CompareExchange(ref ct, removedHand, preHand);
                }
                while (curHand != preHand);

            }
        }

        public SettingsWind(Global.ForReturnToDefault forReturnDel,Global.StartOptimalFunc forOptimal)
        {

            InitializeComponent();
            VersTB.Text = Global.CurrentVersion;
            if(Global.IsGetNewVers)
            {
                GetNewVersChB.IsChecked = true;
            }
           
            EventReturnToDefault += forReturnDel;
            EventOptimalFunc += forOptimal;
            FillingCB();

            ShowAllTriggers(0);

            if(AllTriggers.Items.Count ==0)
            {
                NewTaskBT_Click(this, null);
            }

            CheckAutoStartApplication();
        }

        //заполнение списка триггеров задания и выбор указанного пункта
        private void ShowAllTriggers(int selectindex)
        {
            if (MasAllTrigger.Count != 0)
                MasAllTrigger.Clear();

            if (AllTriggers.Items.Count != 0)
                AllTriggers.Items.Clear();

            using (TaskService ts = new TaskService())
            {
                TaskFolder tf = ts.RootFolder;
                foreach (Task t in tf.Tasks)
                {
                    try
                    {
                        if (t.Name == Global.NamesolvoVoTask &&
                            t.Definition.RegistrationInfo.Author == Global.AutorsolvoVoTask)
                        {
                            //если версия новее 1.2 то показываем Random Delay and Execution Time Limit
                            Version ver = ts.HighestSupportedVersion;
                            bool newVer = ver >= new Version(1, 2) ? true : false;
                            ShowOrNoExecTimeLimitRandomDelay(newVer);
                            string n = "";
                            foreach (Trigger tr in t.Definition.Triggers)
                            {
                                AllTriggers.Items.Add(Descr(tr) + n);
                                MasAllTrigger.Add(tr);
                                n += " ";
                            }
                            AllTriggers.SelectedIndex = selectindex;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void ShowOrNoExecTimeLimitRandomDelay(bool newVer)
        {
            if (!newVer)
            {
                RandomDelaySP.Visibility = ExecutionSP.Visibility = Visibility.Hidden;
            }
        }

        //выводи описание задания 
        private string Descr(Trigger triger)
        {
            string descr = triger.ToString();

            return descr;
        }

        private void FillingCB()
        { 
            DelayComboB.Items.Add(Global.AllPhrases["Delay_sec_Settings_Text"].ToString());
            DelayComboB.Items.Add(Global.AllPhrases["Delay_min_Settings_Text"].ToString());
            DelayComboB.Items.Add(Global.AllPhrases["Delay_hour_Settings_Text"].ToString());
            DelayComboB.SelectedIndex = 0;        
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            GetNewVersTB.Text = Global.AllPhrases["Check_New_Vers_Setiings_Text"].ToString();
            ResetBT.Content = Global.AllPhrases["Reset_Settings_Text"].ToString();
            OnceRB.Content = Global.AllPhrases["Once_Settings_Text"].ToString();
            DailyRB.Content = Global.AllPhrases["Daily_Settings_Text"].ToString();
            WeeklyRB.Content = Global.AllPhrases["Weekly_Settings_Text"].ToString();
            RepeatEveryDayTB.Text = Global.AllPhrases["Repeat_Days_Settings_Text"].ToString();
            DaysSocrTB.Text = Global.AllPhrases["Days_Ends_Settings_Text"].ToString();
            RepeatEveryWeekTB.Text = Global.AllPhrases["Repeat_Weeks_Settings_Text"].ToString();
            WeekSocrTB.Text = Global.AllPhrases["Weeks_Ends_Settings_Text"].ToString();
            MonTB.Text = Global.AllPhrases["Days_Mon_Settings_Text"].ToString();
            TueTB.Text = Global.AllPhrases["Days_Tue_Settings_Text"].ToString();
            WedTB.Text = Global.AllPhrases["Days_Wed_Settings_Text"].ToString();
            ThuTB.Text = Global.AllPhrases["Days_Thu_Settings_Text"].ToString();
            FriTB.Text = Global.AllPhrases["Days_Fri_Settings_Text"].ToString();
            SatTB.Text = Global.AllPhrases["Days_Sat_Settings_Text"].ToString();
            SunTB.Text = Global.AllPhrases["Days_Sun_Settings_Text"].ToString();
            PostponeTB.Text = Global.AllPhrases["Postpone_Settings_Text"].ToString();
            DurationTB.Text = Global.AllPhrases["Duration_Settings_Text"].ToString();
            StopTaskTB.Text = Global.AllPhrases["Stop_Trigger_Settings_Text"].ToString();
            NewTaskBT.Content = Global.AllPhrases["New_Trigger_Settings_Text"].ToString();
            SaveTriggerBT.Content = Global.AllPhrases["Save_Trigger_Settings_Text"].ToString();
            DeleteTriggerBT.Content = Global.AllPhrases["Delete_Trigger_Settings_Text"].ToString();
            SchedulerTitle.Text = Global.AllPhrases["Sheduler_Title_Settings_Text"].ToString();
            imgClose.ToolTip = Global.AllPhrases["Close_Button"].ToString();
            AutoStartTB.Text = Global.AllPhrases["Autostart_Settings_Text"].ToString();
            OptimalSetBT.Content = Global.AllPhrases["Optimal_Sett_Settings_Text"].ToString();
        }

        public void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void CloseFunc()
        {
            Close();
            AutoStartCB.IsChecked = false;
            cs();
        }

        private void ResetBT_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                resetWind.Close();
            }
            catch (Exception)
            { 
            }

            Global.ForCloseSettings cls = CloseFunc;
            resetWind = new ResetToDefaultWind(cls);
            resetWind.Top = this.Top + 50;
            resetWind.Left = this.Left + 50;
            resetWind.Show();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try 
            {
                DragMove(); 
            }
            catch(Exception)
            { 
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (resetWind != null && resetWind.IsVisible)
            {
                resetWind.Close();
            }
            if (optimalWindows != null && optimalWindows.IsVisible)
            {
                optimalWindows.Close();
            }
        }

        private void CheckNewVers_Checked(object sender, RoutedEventArgs e)
        {
            Global.IsGetNewVers = true;
        }

        private void CheckNewVers_Unchecked(object sender, RoutedEventArgs e)
        {
            Global.IsGetNewVers = false;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void DelayCB_Checked(object sender, RoutedEventArgs e)
        {
            DelayTextB.IsEnabled = DelayComboB.IsEnabled = true;
        }

        private void DelayCB_Unchecked(object sender, RoutedEventArgs e)
        {
            DelayTextB.IsEnabled = DelayComboB.IsEnabled = false;
        }

        private void StopCB_Checked(object sender, RoutedEventArgs e)
        {
            StopTriggerDate.IsEnabled = StopTriggerTime.IsEnabled = true;
        }

        private void StopCB_Unchecked(object sender, RoutedEventArgs e)
        {
            StopTriggerDate.IsEnabled = StopTriggerTime.IsEnabled = false;
        }

        private void ValidCB_Checked(object sender, RoutedEventArgs e)
        {
            StopDate.IsEnabled = StopTime.IsEnabled = true;
            IsValidCB = true;
        }

        private void ValidCB_Unchecked(object sender, RoutedEventArgs e)
        {
            StopDate.IsEnabled = StopTime.IsEnabled = false;
            IsValidCB = false;
        }

        private void OnceRB_Checked(object sender, RoutedEventArgs e)
        {
            EachDaySP.Visibility = EachWeekSP.Visibility = Visibility.Hidden;
        }

        private void DailyRB_Checked(object sender, RoutedEventArgs e)
        {
            EachWeekSP.Visibility = Visibility.Hidden;
            EachDaySP.Visibility = Visibility.Visible;
        }

        private void WeeklyRB_Checked(object sender, RoutedEventArgs e)
        {
            EachDaySP.Visibility = Visibility.Hidden;
            EachWeekSP.Visibility = Visibility.Visible;
            Tue.IsChecked = Wed.IsChecked = Thu.IsChecked = Fri.IsChecked = Sat.IsChecked = Sun.IsChecked = false;
        }

        private DateTime GetDateAndTime(Dameer dameerDate,Dameer dameerTime)
        {
            string DateS = dameerDate.Value.Value.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            string TimeS = dameerTime.Value.Value.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
           
            int yearStart = int.Parse(DateS.Substring(6, 4));
            int monthStart = int.Parse(DateS.Substring(3, 2));
            int dayStart = int.Parse(DateS.Substring(0, 2));
            int hourStart = int.Parse(TimeS.Substring(11, 2));
            int minutStart = int.Parse(TimeS.Substring(14, 2));
            int secStart = int.Parse(TimeS.Substring(17, 2));

            return new DateTime(yearStart, monthStart, dayStart, hourStart, minutStart, secStart);
        }

        private TimeSpan TimeSpanStopStartDay(Dameer startDate, Dameer startTime, Dameer stopDate, Dameer stopTime)
        {
            string startDateS = startDate.Value.Value.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            string startTimeS = startTime.Value.Value.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);

            int yearStart = int.Parse(startDateS.Substring(6, 4));
            int monthStart = int.Parse(startDateS.Substring(3, 2));
            int dayStart = int.Parse(startDateS.Substring(0, 2));
            int hourStart = int.Parse(startTimeS.Substring(11, 2));
            int minutStart = int.Parse(startTimeS.Substring(14, 2));
            int secStart = int.Parse(startTimeS.Substring(17, 2));

            DateTime dtStart = new DateTime(yearStart, monthStart, dayStart, hourStart, minutStart, secStart);

            string stopDateS = stopDate.Value.Value.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            string stopTimeS = stopTime.Value.Value.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);

            int yearStop = int.Parse(stopDateS.Substring(6, 4));
            int monthStop = int.Parse(stopDateS.Substring(3, 2));
            int dayStop = int.Parse(stopDateS.Substring(0, 2));
            int hourStop = int.Parse(stopTimeS.Substring(11, 2));
            int minutStop = int.Parse(stopTimeS.Substring(14, 2));
            int secStop = int.Parse(stopTimeS.Substring(17, 2));

            DateTime dtStop = new DateTime(yearStop, monthStop, dayStop, hourStop, minutStop, secStop);
            return dtStop - dtStart;

        }

        private bool IsShutDownStartDayValid()
        { 
            return false;
        }

        private void MessageShow(string message)
        {
            try
            {
                mesWind.Close();
            }
            catch (Exception)
            {
            }

            mesWind = new MesWindow("", message, new int[] { 200, 150 });
            mesWind.Left = this.Left +50;
            mesWind.Top = this.Top + 50;
            mesWind.ShowDialog();
        }

        private bool ValidSettings()
        {
            TimeSpan stopTimeLimit = new TimeSpan();

            if (StopCB.IsChecked == true)
            {
               stopTimeLimit = TimeSpanStopStartDay(StartDate, StartTime, StopTriggerDate, StopTriggerTime);
               if(stopTimeLimit< new TimeSpan(0,0,0))
               {   
                   MessageShow(Global.AllPhrases["Invalid_Stop_Trigger_Time_Settings_Text"].ToString());
                   return false;
               }
            }

            if (DailyRB.IsChecked == true && NumbDayRepeat.Text == "")
            {
                MessageShow(Global.AllPhrases["Incorrect_Repeat_Days_Settings_Text"].ToString());
                return false;
            }

            if (WeeklyRB.IsChecked == true && NumbWeekRepeat.Text == "")
            {
                MessageShow(Global.AllPhrases["Incorrect_Repeat_Weeks_Settings_Text"].ToString());
                return false;
            }


            if (DelayCB.IsChecked == true && DelayTextB.Text == "")
            {
                MessageShow(Global.AllPhrases["Incorrect_Delay_Settings_Text"].ToString());
                return false;              
            }


            if (WeeklyRB.IsChecked == true &&
                Mon.IsChecked == false &&
                Tue.IsChecked == false &&
                Wed.IsChecked == false &&
                Thu.IsChecked == false &&
                Fri.IsChecked == false &&
                Sat.IsChecked == false &&
                Sun.IsChecked == false)
            {
                MessageShow(Global.AllPhrases["Select_Day_Settings_Text"].ToString());
                return false;
            }
            return true;
        }

        private bool CreateTriggers(params int[] index)
        {
            TimeSpan stopTimeLimit = new TimeSpan();
            
            if (StopCB.IsChecked == true)
            {
                stopTimeLimit = TimeSpanStopStartDay(StartDate, StartTime, StopTriggerDate, StopTriggerTime);
            }
          
            //validation
            if (!ValidSettings())
            {
                
                return false;
            }

            string myLog = "";
            

            string userName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            TaskService ts = new TaskService();

            using (ts)
            {

                bool exist = false;
                Version ver = ts.HighestSupportedVersion;
                bool newVer = ver >= new Version(1, 2) ? true : false;

                myLog += string.Format("\nHighest version: " + ver);
                myLog += string.Format("\nServer: {0} ({1})", ts.TargetServer, (ts.Connected ? "Connected" : "Disconnected"));

                TaskFolder tf = ts.RootFolder;
                foreach (Task t in tf.Tasks)
                {
                    try
                    {
                        if (t.Name == Global.NamesolvoVoTask && t.Definition.RegistrationInfo.Author == Global.AutorsolvoVoTask)
                        {
                            exist = true;
                        }
                    }
                    catch
                    { 
                    }
                }

                try
                {
                    TaskDefinition td; 
                    if (exist)
                    {
                        td = tf.Tasks[Global.NamesolvoVoTask].Definition;
                    }
                    else//не было еще задания в планировщике
                    {
                        td = ts.NewTask();
                        td.Data = "Your data";
                        td.Principal.UserId = userName;
                        td.Principal.LogonType = TaskLogonType.InteractiveToken;
                        td.RegistrationInfo.Author = Global.AutorsolvoVoTask;
                        td.Settings.DisallowStartIfOnBatteries = true;
                        td.Settings.Enabled = true;
                        td.Settings.Priority = ProcessPriorityClass.Normal;
                    }
                        
                    
                    if (OnceRB.IsChecked == true)
                    {
                        TimeTrigger tt = new TimeTrigger();

                        if (index.Length == 0)
                        {
                            tt = (TimeTrigger)td.Triggers.Add(new TimeTrigger());
                        }
                        else
                        {
                            td.Triggers[index[0]] = tt; 
                        }

                        try
                        {
                            tt.StartBoundary = GetDateAndTime(StartDate,StartTime);
                        }
                        catch (Exception)
                        {
                            return false;
                        }

                        if (IsValidCB)
                        {
                            try
                            {
                                tt.EndBoundary = GetDateAndTime(StopDate, StopTime);
                            }
                            catch (Exception)
                            {
                                return false;
                            }
                        }

                        if (newVer)
                        {
                            if (DelayCB.IsChecked == true && DelayTextB.Text!="")
                            {
                                double t = double.Parse(DelayTextB.Text);
                                if (DelayComboB.SelectedIndex == 0)
                                {
                                    tt.RandomDelay = TimeSpan.FromSeconds(t);
                                }
                                else if (DelayComboB.SelectedIndex == 1)
                                {
                                    tt.RandomDelay = TimeSpan.FromMinutes(t);
                                }
                                else if (DelayComboB.SelectedIndex == 2)
                                {
                                    tt.RandomDelay = TimeSpan.FromHours(t);
                                }
                            }
                        }
                        if(StopCB.IsChecked==true)
                        {
                            tt.ExecutionTimeLimit = stopTimeLimit;
                        }
                    }
                    else if (DailyRB.IsChecked == true)
                    {
                        DailyTrigger dt = new DailyTrigger(1);

                        if (index.Length == 0)
                        {
                            dt = (DailyTrigger)td.Triggers.Add(new DailyTrigger(1));
                        }
                        else
                        {
                            td.Triggers[index[0]] = dt;
                        }
                      
                        try
                        {
                            dt.StartBoundary = GetDateAndTime(StartDate,StartTime);
                        }
                        catch (Exception)
                        { 
                            return false;
                        }

                        if (IsValidCB)
                        {
                            try
                            {
                                dt.EndBoundary = GetDateAndTime(StopDate, StopTime);
                            }
                            catch (Exception)
                            {
                                return false;
                            }
                        }
                      
                        short count = Math.Abs(short.Parse(NumbDayRepeat.Text == "" ? "1" : NumbDayRepeat.Text));
                        dt.DaysInterval = count;
                        if (newVer)
                        {
                            if (DelayCB.IsChecked == true && DelayTextB.Text != "")
                            {
                                double t = double.Parse(DelayTextB.Text);
                                if (DelayComboB.SelectedIndex == 0)
                                {
                                    dt.RandomDelay = TimeSpan.FromSeconds(t);
                                }
                                else if (DelayComboB.SelectedIndex == 1)
                                {
                                    dt.RandomDelay = TimeSpan.FromMinutes(t);
                                }
                                else if (DelayComboB.SelectedIndex == 2)
                                {
                                    dt.RandomDelay = TimeSpan.FromHours(t);
                                }
                            }
                        }                    
                        if (StopCB.IsChecked == true)
                        {
                            dt.ExecutionTimeLimit = stopTimeLimit;
                        }
                    }
                    else if (WeeklyRB.IsChecked == true)
                    {
                        WeeklyTrigger wtr = new WeeklyTrigger(DaysOfTheWeek.Sunday, 1); 
                        if (index.Length == 0)
                        {
                            wtr = (WeeklyTrigger)td.Triggers.Add(new WeeklyTrigger(DaysOfTheWeek.Sunday, 1));
                        }
                        else
                        {
                            td.Triggers[index[0]] = wtr;
                        }
                        try
                        {
                            wtr.StartBoundary = GetDateAndTime(StartDate,StartTime);
                        }
                        catch (Exception)
                        {
                            return false;
                        }

                        if (IsValidCB)
                        {
                            try
                            {
                                wtr.EndBoundary = GetDateAndTime(StopDate, StopTime);
                            }
                            catch (Exception)
                            {
                                return false;
                            }
                        }

                        wtr.DaysOfWeek = (DaysOfTheWeek)CheckedDaysOfWeek;//выбранные дни

                        short count = Math.Abs(short.Parse(NumbWeekRepeat.Text == "" ? "1" : NumbWeekRepeat.Text));//повтор недель
                        wtr.WeeksInterval = count;
                        if (newVer)
                        {
                            if (DelayCB.IsChecked == true && DelayTextB.Text != "")
                            {
                                double t = double.Parse(DelayTextB.Text);
                                if (DelayComboB.SelectedIndex == 0)
                                {
                                    wtr.RandomDelay = TimeSpan.FromSeconds(t);
                                }
                                else if (DelayComboB.SelectedIndex == 1)
                                {
                                    wtr.RandomDelay = TimeSpan.FromMinutes(t);
                                }
                                else if (DelayComboB.SelectedIndex == 2)
                                {
                                    wtr.RandomDelay = TimeSpan.FromHours(t);
                                }
                            }
                        }                    

                        if (StopCB.IsChecked == true)
                        {
                            wtr.ExecutionTimeLimit = stopTimeLimit;
                        }                      
                    }
                    
                    

                    string fPath = Assembly.GetExecutingAssembly().Location;   
                    if(td.Actions.Count!=0)
                    {
                        td.Actions.Clear(); 
                    }
                    td.Actions.Add(new ExecAction(fPath, null, null));
                    td.Settings.ExecutionTimeLimit = new TimeSpan(0, 0, 0);
                    tf.RegisterTaskDefinition(Global.NamesolvoVoTask, td, TaskCreation.CreateOrUpdate, null, null, TaskLogonType.InteractiveToken);
                }
                catch (Exception e1)
                {
                    myLog += string.Format("\n" + e1.ToString());
                    LogFile.Add(myLog, 1);
                    return false;//не сохранили
                }

                Task t2 = tf.Tasks[Global.NamesolvoVoTask];

                myLog += string.Format("\n\nNew task will run at " + t2.NextRunTime);
                myLog += string.Format("\n\nNew task triggers:");
                for (var i = 0; i < t2.Definition.Triggers.Count; i++)
                    myLog += string.Format("\n  {0}: {1}", i, t2.Definition.Triggers[i]);
                myLog += string.Format("\n\nNew task actions:");
                for (var i = 0; i < t2.Definition.Actions.Count; i++)
                    myLog += string.Format("\n  {0}: {1}", i, t2.Definition.Actions[i]);

                if (IsSaveNewTrigger)
                {
                    LogFile.Add(myLog);
                    IsSaveNewTrigger = false;
                }

                return true;//создали
            }  
        }

        private void SaveTrigger_Click(object sender, RoutedEventArgs e)
        {
            IsSaveNewTrigger = true;
            if(IsNewTask)//новое задание
            {
                if (CreateTriggers())
                {
                    IsNewTask = false;
                    AllTriggers.SelectionChanged -= new SelectionChangedEventHandler(AllTriggers_SelectionChanged);
                    ShowAllTriggers(0);//выделяем первый триггер
                    ViewAllTriggerSettings(MasAllTrigger[AllTriggers.SelectedIndex]);
                    AllTriggers.SelectionChanged += new SelectionChangedEventHandler(AllTriggers_SelectionChanged);
                    SaveTriggerBT.IsEnabled = false;
                    NewTaskBT.IsEnabled = true;
                    DeleteTriggerBT.IsEnabled = true;
                }
            }
            else//не новое задание
            {
                if (AllTriggers.SelectedIndex != -1)
                {
                    if (!CreateTriggers(CurrentIndex))//сохраняем изменения, затем выделем изменившийся пункт
                    {
                        return;
                    }
                    AllTriggers.SelectionChanged -= new SelectionChangedEventHandler(AllTriggers_SelectionChanged);
                    ShowAllTriggers(CurrentIndex);//выделяем только что измененный триггер
                    ViewAllTriggerSettings(MasAllTrigger[CurrentIndex]);
                    DeleteTriggerBT.IsEnabled = true;
                    AllTriggers.SelectionChanged += new SelectionChangedEventHandler(AllTriggers_SelectionChanged);
                }
            }    
        }

        private void Mon_Checked(object sender, RoutedEventArgs e)
        {
            CheckedDaysOfWeek += 2;
        }

        private void Mon_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckedDaysOfWeek -= 2;
        }

        private void Tue_Checked(object sender, RoutedEventArgs e)
        {
            CheckedDaysOfWeek += 4;
        }

        private void Tue_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckedDaysOfWeek -= 4;
        }

        private void Wed_Checked(object sender, RoutedEventArgs e)
        {
            CheckedDaysOfWeek += 8;
        }

        private void Wed_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckedDaysOfWeek -= 8;
        }

        private void Thu_Checked(object sender, RoutedEventArgs e)
        {
            CheckedDaysOfWeek += 16;
        }

        private void Thu_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckedDaysOfWeek -= 16;
        }

        private void Fri_Checked(object sender, RoutedEventArgs e)
        {
            CheckedDaysOfWeek += 32;
        }

        private void Fri_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckedDaysOfWeek -= 32;
        }

        private void Sat_Checked(object sender, RoutedEventArgs e)
        {
            CheckedDaysOfWeek += 64;
        }

        private void Sat_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckedDaysOfWeek -= 64;
        }

        private void Sun_Checked(object sender, RoutedEventArgs e)
        {
            CheckedDaysOfWeek += 1;
        }

        private void Sun_Unchecked(object sender, RoutedEventArgs e)
        {
           CheckedDaysOfWeek -= 1;
        }

        private void DontSaveChangeOrNewTrigger()
        {
            IsNewTask = false;
            SaveTriggerBT.IsEnabled = false;
            NewTaskBT.IsEnabled = true;
        }

        private void AllTriggers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {


            //если нажали вниз до последнего пункта - и если выбоо не изменит, второй раз это делать не нужно
            if (DOWN && CurrentIndex == MasAllTrigger.Count)
            {
                return;
            }
            //если новая синетрировка заданий то спрашиваем нужно ли сохранять
            if (IsNewTask)             
            {
                try
                {
                    mesWind.Close();
                }
                catch(Exception)
                {
                }

                mesWind = new MesWindow("", Global.AllPhrases["Add_New_Trigger_Settings_Text"].ToString(), 200, 150, CreateTriggers, DontSaveChangeOrNewTrigger);
                mesWind.Left = this.Left + 50;
                mesWind.Top = this.Top + 50;
                mesWind.ShowDialog();     

                return;
            }

            SaveTriggerBT.IsEnabled = true;

            //если что-то неправильно заполнено то остаемся на текущем пункте
            if (!ValidSettings())
            {
                AllTriggers.SelectionChanged -= new SelectionChangedEventHandler(AllTriggers_SelectionChanged);
                AllTriggers.SelectedIndex = CurrentIndex;
                AllTriggers.SelectionChanged += new SelectionChangedEventHandler(AllTriggers_SelectionChanged);
                return;
            }

            if (AllTriggers.SelectedIndex == -1)//при создании окна нет еще ни одного задания
            {
                return;
            }

            //при первом запуске - previousIndex  и  currentIndex одинаковые
            if (PreviousIndex == -1)
            {
                PreviousIndex = CurrentIndex = AllTriggers.SelectedIndex;
            }
            else
            {
                PreviousIndex = CurrentIndex;
                CurrentIndex = AllTriggers.SelectedIndex;
            }

            AllTriggers.SelectionChanged -= new SelectionChangedEventHandler(AllTriggers_SelectionChanged);
            UpdateTrigger(PreviousIndex, CurrentIndex);
            ViewAllTriggerSettings(MasAllTrigger[AllTriggers.SelectedIndex]);//отображение выбранного пункта задания
            DeleteTriggerBT.IsEnabled = true;
            AllTriggers.SelectionChanged += new SelectionChangedEventHandler(AllTriggers_SelectionChanged);
        }

        //сохраняем предыдущий триггер и заново заполняем список
        private void UpdateTrigger(int previousIndex,int currentIndex)
        {
            CreateTriggers(previousIndex);//если выделен пункт 0 то если случайно надумали редактировать , никаких изменений же ни будет на пункте0
            ShowAllTriggers(currentIndex);//делаем выделенным указанный пункт
        }

        //кнопка new нажата + кнопка new последовательно
        private void NewTaskBT_Click(object sender, RoutedEventArgs e)
        {
            IsNewTask = true;
            OnceRB.IsChecked = true;

            NumbWeekRepeat.Text = NumbDayRepeat.Text = DelayTextB.Text = "1";
            DelayComboB.SelectedIndex = 1;
            Mon.IsChecked = Tue.IsChecked = Wed.IsChecked = Thu.IsChecked = Fri.IsChecked = Sat.IsChecked = Sun.IsChecked = ValidCB.IsChecked = false;
            StopDate.Value = StopTime.Value = StartDate.Value = StartTime.Value = DateTime.Now;
            SaveTriggerBT.IsEnabled = true;
            DeleteTriggerBT.IsEnabled = false;
            NewTaskBT.IsEnabled = false;

            StopCB.IsChecked = false;
        }

        //кнопку delete нажимаем + кнопку delete последовательно
        private void DeleteTriggerBT_Click(object sender, RoutedEventArgs e)
        {
            AllTriggers.SelectionChanged -= new SelectionChangedEventHandler(AllTriggers_SelectionChanged);
            DeleteCurrentTriggers(AllTriggers.SelectedIndex);
            AllTriggers.SelectedIndex = 0;
            if (AllTriggers.SelectedIndex != -1)
            {
                ViewAllTriggerSettings(MasAllTrigger[AllTriggers.SelectedIndex]);
            }
            else
            {
                SaveTriggerBT.IsEnabled = false;
            }
            AllTriggers.SelectionChanged += new SelectionChangedEventHandler(AllTriggers_SelectionChanged); 

            CurrentIndex = PreviousIndex = 0; 
            
            if (AllTriggers.Items.Count == 0)
            {
                DeleteTriggerBT.IsEnabled = false;
            }
        }  

        //принимаем номер удаляемого триггера
        private void DeleteCurrentTriggers(int numb)
        {
            if (MasAllTrigger.Count != 0)
                MasAllTrigger.Clear();

            if (AllTriggers.Items.Count != 0)
                AllTriggers.Items.Clear();

            using (TaskService ts = new TaskService())
            {
                TaskFolder tf = ts.RootFolder;
                foreach (Task t in tf.Tasks)
                {
                    try
                    {
                        if (t.Name == Global.NamesolvoVoTask && t.Definition.RegistrationInfo.Author == Global.AutorsolvoVoTask)
                        {
                            t.Definition.Triggers.RemoveAt(numb);
                            string n = "";
                            foreach (Trigger tr in t.Definition.Triggers)
                            {
                                AllTriggers.Items.Add(Descr(tr) + n);
                                MasAllTrigger.Add(tr);
                                n += " ";
                            }
                            tf.RegisterTaskDefinition(Global.NamesolvoVoTask, t.Definition, TaskCreation.CreateOrUpdate, null, null, TaskLogonType.InteractiveToken);
                        }
                    }
                    catch(Exception ex)
                    {
                        string me = ex.Message;
                        LogFile.Add("DeleteCurrentTriggers: " + me, 1);
                        ShowAllTriggers(0);// the triggers as the scheduler still holds them
                        MessageShow(me);
                    }
                }
            }
        }

        //визуализация выбранного задания из списка
        private void ViewAllTriggerSettings(Trigger trigger)
        {
            switch(trigger.TriggerType)
            {
                case TaskTriggerType.Daily:

                    NumbDayRepeat.Text = ((DailyTrigger)trigger).DaysInterval.ToString();
                    DailyRB.IsChecked = true;

                    TimeSpan ts = ((DailyTrigger)trigger).RandomDelay;

                    CheckDelayAndValue(ts);
                  
                    break;
                case TaskTriggerType.Time:

                    OnceRB.IsChecked = true;

                    TimeSpan tsTime = ((TimeTrigger)trigger).RandomDelay;

                    CheckDelayAndValue(tsTime);
                   
                    break;
                case TaskTriggerType.Weekly:

                    WeeklyTrigger tw = ((WeeklyTrigger)trigger);

                    NumbWeekRepeat.Text = tw.WeeksInterval.ToString();
                    WeeklyRB.IsChecked = true;

                    TimeSpan tsWeek = ((WeeklyTrigger)trigger).RandomDelay;

                    CheckDelayAndValue(tsWeek);


                    CheckDaysOfWeek((byte)tw.DaysOfWeek);

                    break;
            }

            if (trigger.StartBoundary > new DateTime(1, 1, 1))
            {
                StartDate.Value = trigger.StartBoundary;
                StartTime.Value = trigger.StartBoundary;
            } 
            if (trigger.EndBoundary > new DateTime(1, 1, 1) && trigger.EndBoundary<new DateTime(2100,1,1))
            {
                ValidCB.IsChecked = true;
                StopDate.Value = trigger.EndBoundary;
                StopTime.Value = trigger.EndBoundary;
            }
            else
            {
                ValidCB.IsChecked = false;                    
            }

            if (trigger.ExecutionTimeLimit > new TimeSpan(0, 0, 0))
            {
                StopCB.IsChecked = true;

                StopTriggerDate.Value = StartDate.Value + trigger.ExecutionTimeLimit;
                StopTriggerTime.Value = StartTime.Value + trigger.ExecutionTimeLimit;
            }
            else
            {
                StopCB.IsChecked = false;

            }
        }

        //отображение выделенных чекбоксов в методе выбора элемента списка
        private void CheckDaysOfWeek(byte day)   
        {
             if ((day & ((byte)DaysOfTheWeek.Monday)) == (byte)DaysOfTheWeek.Monday)
             {
                 Mon.IsChecked = true;
             }
             else
             {
                 Mon.IsChecked = false;
             }

             if ((day & (byte)DaysOfTheWeek.Tuesday) == (byte)DaysOfTheWeek.Tuesday)
             {
                 Tue.IsChecked = true;
             }
             else
             {
                 Tue.IsChecked = false;
             }

             if ((day & (byte)DaysOfTheWeek.Wednesday) == (byte)DaysOfTheWeek.Wednesday)
             {
                 Wed.IsChecked = true;
             }
             else
             {
                 Wed.IsChecked = false;
             }
             if ((day & (byte)DaysOfTheWeek.Thursday) == (byte)DaysOfTheWeek.Thursday)
             {
                 Thu.IsChecked = true;
             }
             else
             {
                 Thu.IsChecked = false;
             }

             if ((day & (byte)DaysOfTheWeek.Friday) == (byte)DaysOfTheWeek.Friday)
             {
                 Fri.IsChecked = true;
             }
             else
             {
                 Fri.IsChecked = false;
             }

             if ((day & (byte)DaysOfTheWeek.Saturday) == (byte)DaysOfTheWeek.Saturday)
             {
                 Sat.IsChecked = true;
             }
             else
             {
                 Sat.IsChecked = false;
             }
             if ((day & (byte)DaysOfTheWeek.Sunday) == (byte)DaysOfTheWeek.Sunday)
             {
                 Sun.IsChecked = true;
             }
             else
             {
                 Sun.IsChecked = false;
             }

        }

        //если отключен delay  или tp==new TimeSpan()
        private void CheckDelayAndValue(TimeSpan tp)
        {      
            if (tp > new TimeSpan(0, 0, 0))
            {
                DelayCB.IsChecked = true;
            }
            else
            {
                DelayCB.IsChecked = false;
                DelayTextB.Text = "1";
                DelayComboB.SelectedIndex = 0;
            }

            if (tp.Seconds > 0)
            {
                DelayTextB.Text = tp.TotalSeconds.ToString();
                DelayComboB.SelectedIndex = 0;
            }
            else if (tp.Minutes > 0)
            {
                DelayTextB.Text = tp.TotalMinutes.ToString();
                DelayComboB.SelectedIndex = 1;
            }
            else if (tp.Hours > 0 || tp.Days > 0)
            {
                DelayTextB.Text = ((tp.Days) * 24 + tp.Hours).ToString();
                DelayComboB.SelectedIndex = 2;
            }           
        }

        private void AllTriggers_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key== Key.Up)
            {
                AllTriggers.SelectedIndex = CurrentIndex - 1;
            }
            else if (e.Key == Key.Down)
            {
                AllTriggers.SelectedIndex = CurrentIndex + 1;
                DOWN = true;
            }
        }

        private void StopTriggerDate_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            int i = 0;
            i++;
        }

        private void StopTriggerDate_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int i = 0;
            i++;
        }

        //если в реестре этого приложения нет параметра solvovo (вдруг кто-то запустил планировщик вручную или переместил файл) то поставить галку можно но при закрытии сразу удалится
        private void CheckAutoStartApplication()
        {
            try
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run\\", true);
                if (rk == null)
                    return;

                string installedPath = "\"" + Assembly.GetExecutingAssembly().Location + "\" -autorun";
                string installedPathInReg = rk.GetValue(KeyMinerInReg, "").ToString();
                if (installedPath == installedPathInReg)
                {
                    AutoStartCB.IsChecked = true;
                }
                else
                {
                    rk.DeleteValue(KeyMinerInReg, false);
                }

                rk.Close();
            }
            catch (Exception)
            {
                throw new Exception("CheckAutoStartApplication");
            }
        }

        //добавление в реестр autostart
        private void AutoStartCB_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run\\", true);
                if (rk == null)
                    return;

                
                 rk.SetValue(KeyMinerInReg, "\"" + Assembly.GetExecutingAssembly().Location + "\" -autorun");  
                 rk.Close();
            }
            catch (Exception)
            {
                LogFile.Add("AutoStartCB_Checked", 1);
            }
        }

        //удаление из реестра autostart
        private void AutoStartCB_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run\\", true);
                if (rk == null)
                    return;

                rk.DeleteValue(KeyMinerInReg, false);
                rk.Close();
            }
            catch (Exception)
            {
                LogFile.Add("AutoStartCB_Unchecked", 1);
            }
        }

        private void OptimalInSettings(string user, string password, string pool, string port)
        {
            ct(user, password, pool, port);
            this.Close();
        }

        private void OptimalSetBT_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                optimalWindows.Close();
            }
            catch (Exception)
            {
            }

            Global.StartOptimalFunc fn = OptimalInSettings;
            optimalWindows = new OptimalWindows(fn);
            optimalWindows.Top = this.Top + 50;
            optimalWindows.Left = this.Left + 50;
            optimalWindows.Show();
        }
    }
}
