/*
 * Runs an external mining program for one worker tab and keeps the tab's controls, log view,
 * restart timer and failure email in step with it. A start request goes through StartStopBT_Click,
 * which queues StartStopMining on the dispatcher, then MainStart and MineStartFunc. MineStartFunc
 * launches StartMine on its own thread; StartMine starts the process and reads its output, except
 * for cgminer, whose data comes from an API_cgminer object. A stop goes through MainStop and
 * StopMine, which kill the process and abort that thread. The field IsStart is shared across
 * threads: it ends the read loop and gates the restart timer, whose tick counter is guarded by
 * forLock. Work that starts off the UI thread reaches the controls only through UpdateGUI.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Controls;
using System.Threading;
using System.Reflection;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Windows;
using System.Net.Mail;
using System.Net;
using System.Media;

namespace solvoVo
{
    public partial class MinerSettings : UserControl
    {
        /// <summary>
        /// Fills in missing pool settings, marks the tab as started and locks its controls, but
        /// does not launch the miner itself. It returns at once when the button already shows the
        /// Stop phrase, so a running tab is left unchanged. Without IsOptimal, an email also
        /// replaces the primary pool and port with the defaults. The password is copied only into
        /// an empty box. A blank pool or port is always reset to the default.
        /// </summary>
        private void SetMiningParameters(string email, string password, int number)
        {
            try
            {
                if (StartStopBT.Content.ToString() == Global.AllPhrases["Stop_Button"].ToString())
                    return;
                // The device list is not changed for Ufa32 or cgminer, and a number of -1 or one
                // past the list's end leaves the current selection as it is.
                if (DeviceCB.Items.Count > number && number != -1 && CurMiner != Global.AllMinerExe[(int)MinerEXE.Ufa32] && CurMiner != Global.AllMinerExe[(int)MinerEXE.Cgminer])
                {
                    DeviceCB.SelectedIndex = number;
                }
                if (email != "")
                {
                    UserPrTB.Text = UserPrL = email;
                    if (!IsOptimal)
                    {
                        PoolPrTB.Text = PoolPrL = "pool.miningpool.example";
                        PortPrTB.Text = PortPrL = "8332";
                    }
                }
                if (PasswPrTB.Password == "")
                {
                    PasswPrTB.Password = PasswPrL = password;
                }
                if (PoolPrTB.Text.Trim() == "")
                {
                    PoolPrTB.Text = PoolPrL = "pool.miningpool.example";
                }
                if (PortPrTB.Text.Trim() == "")
                {
                    PortPrTB.Text = PortPrL = "8332";
                }
                // Every call forces vectors on and clears TolerL and FallBackL, whatever the user
                // had set.
                VectorsCH.IsChecked = VectorsB = true;
                TolerL = null;
                FallBackL = null;
                // IsStart is set here even though no process runs yet; StartOptimal uses this
                // change to decide whether to call MainStart.
                IsStart = true;
                EnableFalse();
            }
            catch (Exception ex)
            {
                LogFile.Add("SetMiningParametrsAndStartMine3");
            }
        }
        /// <summary>
        /// The caller's pool, port and password go into the boxes first, and IsOptimal is set
        /// before SetMiningParameters runs, so the defaults there do not overwrite them. wasStarted
        /// records the state before the call. MainStart runs only when the call moves IsStart from
        /// false to true. If SetMiningParameters returned early because the tab was running,
        /// nothing restarts.
        /// </summary>
        public void StartOptimal(string user, string password, string pool, string port)
        {
            IsOptimal = true;
            PoolPrTB.Text = pool;
            PortPrTB.Text = port;
            PasswPrTB.Password = password;
            bool wasStarted = IsStart;
            SetMiningParameters(user, password, NumberVideoGlobal);
            if (!wasStarted && IsStart)
                MainStart(ref IsStart, StartStopBT, false);
        }
        /// <summary>
        /// Locks every setting that the miner's command line depends on while it runs. The list
        /// must stay the same as the one in EnableTrue, or a control locked here stays locked after
        /// a stop.
        /// </summary>
        private void EnableFalse()
        {
            try
            {
                AdvPropGR1.IsEnabled = AdvPropGR2.IsEnabled = TolerancePoclbmTB.IsEnabled = FallBackTB.IsEnabled = TimeFallBackCB.IsEnabled = UserPrTB.IsEnabled = UserSecTB.IsEnabled = PasswPrTB.IsEnabled = PasswSecTB.IsEnabled = PoolPrTB.IsEnabled = PoolSecTB.IsEnabled = PortPrTB.IsEnabled = PortSecTB.IsEnabled = VectorsDiabloTB.IsEnabled = SettingsCgminer_2.IsEnabled = RefreshTime_Cg.IsEnabled = ExtraFlags_Cg.IsEnabled = false;
                SMTPAllGrid.IsEnabled = false;
                KernelCB_CG.IsEnabled = VectorCB_CG.IsEnabled = WorksizeCB_CG.IsEnabled = QueueSlider_CG.IsEnabled = GPUThreadSlider_CG.IsEnabled = FailOverChB.IsEnabled = NetDelayChB.IsEnabled = NoPoolDisableChB.IsEnabled = 
                    NoRestartGPUChB.IsEnabled = RefreshTime_Cg.IsEnabled = ExtraFlags_Cg.IsEnabled = false;
            }
            catch (Exception ex)
            {
                LogFile.Add("EnableFalse");
            }
        }
        /// <summary>
        /// Unlocks the same controls that EnableFalse locks. MainStop calls it after the miner is
        /// gone.
        /// </summary>
        private void EnableTrue()
        {
            try
            {
                AdvPropGR1.IsEnabled = AdvPropGR2.IsEnabled = TolerancePoclbmTB.IsEnabled = FallBackTB.IsEnabled = TimeFallBackCB.IsEnabled = UserPrTB.IsEnabled = UserSecTB.IsEnabled = PasswPrTB.IsEnabled = PasswSecTB.IsEnabled = PoolPrTB.IsEnabled = PoolSecTB.IsEnabled = PortPrTB.IsEnabled = PortSecTB.IsEnabled = VectorsDiabloTB.IsEnabled = SettingsCgminer_2.IsEnabled = RefreshTime_Cg.IsEnabled = ExtraFlags_Cg.IsEnabled = true;
                SMTPAllGrid.IsEnabled = true;
                KernelCB_CG.IsEnabled = VectorCB_CG.IsEnabled = WorksizeCB_CG.IsEnabled = QueueSlider_CG.IsEnabled = GPUThreadSlider_CG.IsEnabled = FailOverChB.IsEnabled = NetDelayChB.IsEnabled = NoPoolDisableChB.IsEnabled = 
                    NoRestartGPUChB.IsEnabled = RefreshTime_Cg.IsEnabled = ExtraFlags_Cg.IsEnabled = true;
            }
            catch (Exception ex)
            {
                LogFile.Add("EnableTrue");
            }
        }

        /// <summary>
        /// The toggle is queued on the dispatcher, so this method returns before the miner starts
        /// or stops. This is why the timer thread, the miner thread and the cgminer fallback can
        /// call it. Two calls in a row queue a stop and then a start, which run in that order.
        /// Exceptions inside the queued work are discarded by UpdateGUI rather than logged here.
        /// </summary>
        public void StartStopBT_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateGUI(delegate
                {
                    StartStopMining(ref IsStart, StartStopBT);
                    // The shares summary is refreshed after the toggle, with the running totals
                    // AcceptTotal and RejTotal.
                    UpdateInSummary(0.0, string.Format(ForShowShares, AcceptTotal, RejTotal), false);
                });

            }
            catch (Exception ex)
            {
                LogFile.Add("StartStopBT_Click");
            }
        }
        /// <summary>
        /// Picks the direction from the current flag, not from the button text. The starting or
        /// stopping event is raised before MainStart or MainStop does any work.
        /// </summary>
        private void StartStopMining(ref bool isStart, Button buttonStartStop)
        {
            try
            {
                if (!isStart)
                {
                    OnMiningStarting();

                    MainStart(ref isStart, buttonStartStop, true);
                }
                else
                {
                    OnMiningStopping();
                    MainStop(ref isStart, buttonStartStop);
                }
            }
            catch (Exception ex)
            {
                LogFile.Add("StartStopMining");
            }
        }

        /// <summary>
        /// Stops the tab on request from the main window and turns off optimal mode. When any flag
        /// value is passed, MainStop skips showing CommandHashMS[0].
        /// </summary>
        public void StopFromMainWin(params bool[] flag)
        {
            IsOptimal = false;
            if (updateTimerBalance != null) // the worker is dropped: its balance updates stop too
                updateTimerBalance.Dispose();
            MainStop(ref IsStart, StartStopBT, flag);
        }

        /// <summary>
        /// The order is: optionally hide the payout, launch the miner thread, switch the button to
        /// Stop, set the flag and lock the settings. The accepted-shares text is reset only when no
        /// share has been accepted yet, so a restart keeps the earlier count on screen.
        /// </summary>
        private void MainStart(ref bool isStart, Button buttonStartStop, bool hidePayout)
        {

            try
            {
                if (hidePayout)
                    OnHidePayout();
                MineStartFunc();
                ChangeButtonContentAfterStart(buttonStartStop);
                isStart = true;
                EnableFalse();
                if (AcceptTotal == 0)
                {
                    AcceptedTB.Text = "0 ( 0 )";
                }
            }
            catch (Exception ex)
            {
                LogFile.Add("MainStart");
            }
        }
        /// <summary>
        /// Tears down in this order: write the stop line, stop the cgminer API poller, switch the
        /// button to Start, kill the process and thread, and zero the restart counter. Only then
        /// does it clear the flag and unlock the settings. Only the current accepted and rejected
        /// counts are zeroed; AcceptTotal and RejTotal are kept. When CloseApp is set, the close
        /// request is raised last, after the miner is down.
        /// </summary>
        private void MainStop(ref bool isStart, Button buttonStartStop, params bool[] flag)
        {

            try
            {
                // The stop line is written only while ShowStartCG is false. Setting it to true
                // keeps a second stop from writing the line again.
                if (!ShowStartCG)
                {
                    AddCommandInTextBox(string.Format("{0} Stopped", DateTime.Now));
                    ShowStartCG = true;
                }

                if (API_Cgminer_obj != null)
                    API_Cgminer_obj.StopAll();
                ChangeButtonContentAfterStop(buttonStartStop);
                StopMine();
                WorkWithCounterMin(true);
                isStart = false;

                // With no flag given, as from the Start/Stop button, the CommandHashMS[0] output
                // is shown after the stop.
                if (flag.Length == 0)
                    ShowOutData(CommandHashMS[0]);
                EnableTrue();
                FPGACountTB.Visibility = System.Windows.Visibility.Collapsed;
                AcceptCur = 0;
                RejCur = 0;
                if (CloseApp)
                    OnCloseApp(Global.AllPhrases["Only_BuiltIn_VideoCard_Text"].ToString());
                return;
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                LogFile.Add("MainStop");
            }
        }

        public void ChangeButtonContentAfterStart(Button buttonStartStop)
        {
            try
            {
                buttonStartStop.Content = Global.AllPhrases["Stop_Button"].ToString();
            }
            catch (Exception ex)
            {
                LogFile.Add("ChangeButtonContentAfterStart");
            }
        }

        public void ChangeButtonContentAfterStop(Button buttonStartStop)
        {
            try
            {
                buttonStartStop.Content = Global.AllPhrases["Start_Button"].ToString();
            }
            catch (Exception ex)
            {
                LogFile.Add("ChangeButtonContentAfterStop");
            }
        }

        /// <summary>
        /// Clears IsStart first so that the read loop in StartMine ends on its next pass, then
        /// disposes the restart timer so no more restart ticks are scheduled.
        /// </summary>
        public void StopMine()
        {
            try
            {
                IsStart = false;
                if (updateTimer != null)
                    updateTimer.Dispose();
                // The process is killed only if it is still running. Calling Kill on one that has
                // already exited would throw, and the catch would skip the rest of the cleanup.
                if (MainProc != null && !MainProc.HasExited)
                    MainProc.Kill();
                if (MainThread != null)
                {
                    // Abort makes StartMine's catch see a ThreadAbortException and return quietly.
                    // Join waits until that thread has finished, so no stale read can show output
                    // after the reset below.
                    MainThread.Abort();
                    MainThread.Join();
                }
                HashMHTB.Text = "0 MH/s";
                string acceptWithReject = string.Format(ForShowShares, AcceptTotal, RejTotal);
                UpdateInSummary(0.0, acceptWithReject, true, (int)ColorUpdateSummary.Stopped);
                // Ufa32 runs with a separate Java process, which is removed here as well.
                if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Ufa32])
                    JavaProc.RemoveProc();
               
            }
            catch (Exception ex)
            {
                LogFile.Add("StopMine");
            }
        }

        /// <summary>
        /// Queues the action on this control's dispatcher without waiting, so it can be called from
        /// any thread. Actions queued at the same priority run in the order they were queued. Any
        /// exception thrown by the action is caught and dropped without a log entry.
        /// </summary>
        public void UpdateGUI(System.Action action)
        {
            try
            {
                this.Dispatcher.BeginInvoke(
                    new ThreadStart(() =>
                    {
                        try
                        {
                            action();
                        }
                        catch(Exception ex)
                        {
                            string s = ex.Message;
                        }
                    }));
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Filters and formats one piece of miner output on the UI thread, then adds it to the log
        /// view and checks it for known errors.
        /// </summary>
        private void AddCommandInTextBox(string outLine)
        {
            try
            {
                UpdateGUI(delegate
                {
                    // A read from the buffer in StartMine can end in NUL padding or be only
                    // control characters; once NUL, backspace and newline are removed, nothing is
                    // left, so such a chunk is dropped.
                    if (outLine.Replace("\0", "").Replace("\b", "").Replace("\n", "") == "")
                        return;

                    if (IsThisNotImportantMessage(outLine))
                        return;

                    // A line that already holds the current year counts as timestamped. Only
                    // Phoenix output, found by its folder name, gets a prefix of two-digit
                    // day/month, a four-digit year and two-digit hour:minute:second.
                    if (!outLine.Contains(DateTime.Now.Year.ToString()))
                    {
                        if (CurFolder.Contains(FoldersMiner[(int)FoldersMinerEnum.USBPhoenix]) ||
                        CurFolder.Contains(FoldersMiner[(int)FoldersMinerEnum.GPUPhoenix]))
                        {
                            outLine = string.Format("{0}/{5}/{6} {1}:{2}:{3} {4}", DateTime.Now.Day.ToString("00"), DateTime.Now.Hour.ToString("00"), DateTime.Now.Minute.ToString("00"),
                            DateTime.Now.Second.ToString("00"), outLine, DateTime.Now.Month.ToString("00"), DateTime.Now.Year.ToString("0000"));
                        }
                    }
                    // AddInCombobox queues yet another dispatcher action, so the line shows in the
                    // text box only after ScanOutline below has already run.
                    AddInCombobox(outLine);
                    ScanOutline(outLine);
                });
            }
            catch (Exception ex)
            {
                LogFile.Add("AddCommandInTextBox");
            }
        }

        /// <summary>
        /// Matches fixed English substrings in the miner's output and shows a localized error for
        /// each. An RPC failure also counts toward the backup-pool email. A long-poll connect line
        /// to the primary pool, for example "LP connected to pool.miningpool.example:8332", clears
        /// EmailYetSend so a later failure can send a new email.
        /// </summary>
        private void ScanOutline(string outline)
        {
            if (outline.Contains("Wrong username or password"))
                OnShowError(Global.AllPhrases["Wrong_username_or_password"].ToString());
            else if (outline.Contains("Problems communicating with bitcoin RPC"))
            {
                OnShowError(Global.AllPhrases["Error_conection"].ToString());
                ProblemBitcoinRPCLoc++;
                if (NeedToSendEmail())
                    SendEmail();
            }
            else if (outline.Contains("Failed to connect, retrying"))
                OnShowError(Global.AllPhrases["Error_conection"].ToString());
            string str = string.Format("LP connected to {0}:{1}", PoolPrL, PortPrL);
            if (outline.Contains(str))
                EmailYetSend = false;
        }

        /// <summary>
        /// Adds the line to ListAllCommand and the log file with the worker name, and raises the
        /// new-line event. It then rebuilds the whole text box from ListAllCommand's contents,
        /// skipping blank entries, so the box shows what ListAllCommand holds rather than every
        /// line ever read.
        /// </summary>
        private void AddInCombobox(string line)
        {
            try
            {
                UpdateGUI(delegate
                {
                    ListAllCommand.AddInMas(line);
                    LogFile.Add(WorkerName + "  " + line);
                    OnNewOutputLine(line);
                    ComLineTextB.Text = "";
                    string[] ffff = ListAllCommand.GetMass();
                    foreach (string s in ffff)
                    {
                        if (s.Trim() != string.Empty)
                            AddComLineTextB_Text(s);
                    }
                    ComLineTextB.ScrollToEnd();
                });
            }
            catch (Exception ex)
            {
                LogFile.Add("AddInCombobox");
            }
        }
        private void AddComLineTextB_Text(string line)
        { 
            try
            {
                ComLineTextB.AppendText(line + "\n");
            }
            catch (Exception ex) { }
            
        }
        /// <summary>
        /// All four conditions must hold: the miner is poclbm, the count of RPC failures has passed
        /// TolerPoclbmInt, all four backup pool fields are filled, and no email has gone out yet.
        /// For example, with TolerPoclbmInt at 2, the third failure line is the first one that can
        /// trigger a send. The failure counter is not reset here.
        /// </summary>
        private bool NeedToSendEmail()
        {
            if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Poclbm])
                if (ProblemBitcoinRPCLoc >= TolerPoclbmInt + 1)
                    if (UserSecL != "" && PasswSecL != "" && PoolSecL != "" && PortSecL != "" && !EmailYetSend)
                        return true;
            return false;
        }
        private void SendEmail()
        {
            // EmailYetSend is checked again inside the queued action, because more than one
            // failure line can queue a send before the first one runs.
            UpdateGUI(delegate
            {
                try
                {
                    if (!EmailYetSend)
                    {
                        if (SendMessageCB.IsChecked == true && SendMessageCB.IsChecked != null && SMTPServer.Text != null && SMTPServer.Text != "" && SMTPPort.Text != null && SMTPPort.Text != "" && EmailUser.Text != null && EmailUser.Text != "" && PasswordEmailUser.Password != null && PasswordEmailUser.Password != "")
                        {
                            // The sender and receiver are the same address, and the login uses
                            // that address with the password from the password box.
                            MailAddress from = new MailAddress(EmailUser.Text, "From Name");
                            MailAddress to = new MailAddress(EmailUser.Text, "To Name");
                            string password = (PasswordEmailUser.Password);
                            string body = string.Format("Primary pool has failed {0}:{1}", PoolPrL, PortPrL);
                            // Uses SSL over the network with a 20000 ms timeout. A non-numeric
                            // port makes int.Parse throw, which lands in the catch below.
                            SmtpClient smtp = new SmtpClient
                            {
                                Host = SMTPServer.Text,
                                Port = int.Parse(SMTPPort.Text),
                                EnableSsl = true,
                                DeliveryMethod = SmtpDeliveryMethod.Network,
                                Credentials = new NetworkCredential(from.Address, password),
                                Timeout = 20000
                            };
                            using (MailMessage message = new MailMessage(from, to)
                            {
                                Subject = "Mining",
                                Body = body
                            })
                            {
                                smtp.Send(message);
                            }
                            // The flag is set only after Send returns, so a failed send leaves it
                            // clear and the next failure line tries again.
                            EmailYetSend = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the server and port go into the log; the password and the exception are
                    // not written.
                    LogFile.Add(string.Format("SendEmail {0}: {1}", SMTPServer.Text, SMTPPort.Text));
                }
            }
            );
        }


        /// <summary>
        /// Completion handler for an asynchronous send. It reads the caller's token from UserState
        /// and reports cancellation and the outcome in message boxes. The error check stands apart
        /// from the cancel check, and mailSent is set in every case.
        /// </summary>
        private void SendCompletedCallback(object sender, AsyncCompletedEventArgs e)
        {
            // Get the unique identifier for this asynchronous operation.
            String token = (string)e.UserState;

            if (e.Cancelled)
            {
                MessageBox.Show(string.Format("[{0}] Send canceled.", token));
            }
            if (e.Error != null)
            {
                MessageBox.Show(string.Format("[{0}] {1}", token, e.Error.ToString()));
            }
            else
            {
                MessageBox.Show("Message sent.");
            }
            mailSent = true;
        }

        /// <summary>
        /// Returns true for lines that should not be shown: any poclbm or Phoenix line containing
        /// "Rej", an Ufa32 line that is exactly "Waiting...", and for any miner a line containing
        /// both lowercase "accept" and "reject". The matches are case-sensitive. If the check
        /// throws, the line is treated as important.
        /// </summary>
        private bool IsThisNotImportantMessage(string outLine)
        {
            try
            {
                if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Poclbm] || CurMiner == Global.AllMinerExe[(int)MinerEXE.Phoenix])
                {
                    if (outLine.Contains("Rej"))
                        return true;
                }
                if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Ufa32])
                {
                    if (outLine == "Waiting...")
                        return true;
                }
                if (outLine.Contains("accept") && outLine.Contains("reject"))
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        #region Start mine
        /// <summary>
        /// Picks the CPU affinity under ForLockAffinityMask and starts StartMine on a new thread,
        /// so reading the miner's output never blocks the UI. The number argument is not read.
        /// </summary>
        public void MineStartFunc(params int[] number)
        {
            try
            {
                ShowOutData(ReadySt);
                lock (ForLockAffinityMask)
                {
                    AffinityMask = GetAffinityMask();
                    // A mask of 0 means no CPU is chosen, so all CPUs are ticked and the mask gets
                    // one bit per processor. For example, 4 processors give 2^4 - 1 = 15, binary
                    // 1111.
                    if (AffinityMask == 0)
                    {
                        AllCPU_CH.IsChecked = true;
                        AffinityMask = (int)(Math.Pow(2, Global.ProcessorCount) - 1);
                    }
                }
                MainThread = new System.Threading.Thread(() => StartMine());
                MainThread.Start();
            }
            catch (Exception ex)
            {
                LogFile.Add("MineStartFunc");
            }

        }

        /// <summary>
        /// Resets or increments the count of timer ticks without miner output, under forLock.
        /// Monitor locks are reentrant, so ForRestartIfMoreAmountMin can call this while it already
        /// holds forLock.
        /// </summary>
        private void WorkWithCounterMin(bool zero)
        {
            try
            {
                lock (forLock)
                {
                    if (zero)
                        CounterMinDoRestart = 0;
                    else
                        CounterMinDoRestart++;
                }
            }
            catch (Exception ex)
            {
                LogFile.Add("ZeroCounetMin");
            }
        }

        /// <summary>
        /// Timer callback on a thread-pool thread, fired once at start and then every
        /// timerUpdateRate. Each tick with no output adds one to the counter, and output from the
        /// miner resets it. For example, with AmountMinAfterRestart at 5, five silent ticks raise
        /// the counter to 5; the sixth tick matches it and queues a stop and a start. The check is
        /// for equality, so a count that passes the limit while IsStart is false does not fire
        /// later.
        /// </summary>
        private void ForRestartIfMoreAmountMin(object stat)
        {
            try
            {
                lock (forLock)
                {
                    if (CounterMinDoRestart == AmountMinAfterRestart && IsStart)
                    {

                        WorkWithCounterMin(true);
                        StartStopBT_Click(this, null);
                        StartStopBT_Click(this, null);
                    }
                    // This runs even right after a restart, so the counter leaves the tick at 1,
                    // not 0.
                    WorkWithCounterMin(false);
                }

            }
            catch (Exception msg)
            {
                LogFile.Add("ForRestartIfMoreAmountMin");
            }
        }

        /// <summary>
        /// Runs on the miner thread. It creates the restart timer, builds the command line for the
        /// selected miner and starts it from the application folder's miner subfolder. It then
        /// either hands cgminer over to API_cgminer or loops reading the process output while
        /// IsStart stays true.
        /// </summary>
        private void StartMine()
        {
            try
            {
                updateTimer = new Timer(new TimerCallback(ForRestartIfMoreAmountMin), null, TimeSpan.Zero, timerUpdateRate);
                string path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                string path2 = path + "\\" + CurFolder;
                string path3 = path + "\\" + CurFolder + "\\" + CurMiner;
                string args = "";
                string s = "";
                // Each argument builder also fills s with the text written to the log. Ufa32 is
                // caught by the earlier branch, so only Ufa64Exe reaches getUfaSoftArgument. An
                // unmatched miner gets empty arguments.
                if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Poclbm])
                    args = getPoclbmArgument(ref s);
                else if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Phoenix])
                    args = getPhoenixArgument(ref s);
                else if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Ufa32])
                    args = getDiabloArgument(ref s);
                else if (CurMiner == Ufa64Exe || CurMiner == Global.AllMinerExe[(int)MinerEXE.Ufa32])
                    args = getUfaSoftArgument();
                else if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Cgminer])
                    args = getCgminerArgument(ref s);
                LogFile.Add(string.Format("Start miner {0}", s));
                // The process runs with no window and no shell. Output and input are redirected
                // for every miner except cgminer, whose data is read through its API instead.
                MainProc = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        WorkingDirectory = path2,
                        FileName = path3,
                        Arguments = args,
                        UseShellExecute = false,
                        RedirectStandardOutput = CurMiner == Global.AllMinerExe[(int)MinerEXE.Cgminer] ? false : true,
                        RedirectStandardInput = CurMiner == Global.AllMinerExe[(int)MinerEXE.Cgminer] ? false : true,
                        CreateNoWindow = true
                    }
                };
                MainProc.Start();

                // Affinity can be set only once the process exists. The mask is read under the
                // same lock that MineStartFunc uses to write it.
                lock (ForLockAffinityMask)
                    MainProc.ProcessorAffinity = (IntPtr)AffinityMask;

                string acceptWithReject = string.Format(ForShowShares, AcceptTotal, RejTotal);
                UpdateInSummary(0.0, acceptWithReject, true, (int)ColorUpdateSummary.Applay, (int)ColorUpdateSummary.Start);
                if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Cgminer])
                {
                    // Any earlier API poller is stopped before a new one takes over. The delegates
                    // let it show stats, reset the restart counter, show the FPGA count and switch
                    // to poclbm. The thread then ends, since there is no stream to read.
                    if (API_Cgminer_obj != null)
                        API_Cgminer_obj.StopAll();
                    API_Cgminer_obj = new API_cgminer(new Global.ForShowCgminerData(ShowInfoFromCgminer), 
                        new Global.ForZeroCounterToRestart(WorkWithCounterMin), new Global.ForShowFPGACount(ShowFPGACount),
                        new Global.StartStopBT_ClickDeleg(StopCgminerStartPoclbm));
                    return;
                }
                while (IsStart)
                {
                    try
                    {
                        string outline = "";
                        // poclbm is read line by line. The other miners are read in chunks,
                        // because their output may not end in newlines.
                        if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Poclbm])
                            outline = MainProc.StandardOutput.ReadLine();
                        else if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Phoenix] || CurMiner == Global.AllMinerExe[(int)MinerEXE.Ufa32] || CurMiner == Global.AllMinerExe[(int)MinerEXE.Cgminer2] || CurMiner == Ufa64Exe)
                        {

                            // A new buffer on every pass means the slots a short read leaves
                            // unused stay NUL. At most 499 characters are read, so the last slot
                            // is always NUL.
                            char[] buffer = new char[500];

                            // Waits for the UI dispatcher to work through its higher-priority
                            // queue before the next read. This keeps output from piling up faster
                            // than the UI can show it.
                            DoEvents();
                            // Read returns 0 only at the end of the stream, meaning the miner
                            // closed its output.
                            if (MainProc.StandardOutput.Read(buffer, 0, buffer.Length - 1) == 0)
                                break;
                            outline = new string(buffer);
                        }
                        if (outline == null) // the miner has ended: the restart timer takes over
                            break;
                        ShowOutData(outline);
                        // Any output counts as a sign of life, so the silent-tick counter goes
                        // back to 0.
                        WorkWithCounterMin(true);
                        JavaProc.AddId();
                    }
                    catch (Exception ex) { }
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                msg = msg == null ? "" : msg;
                if (ex is ThreadAbortException) // StopMine ended this thread
                    return;
                // Other failures, such as a missing executable, are logged with level 1.
                LogFile.Add("StartMine " + msg, 1);
                UpdateGUI(delegate
                {
                    OnShowError(msg);
                    if (IsStart) // the miner did not start: the tab shows it stopped
                        StartStopBT_Click(this, null);
                });
            }
        }

        /// <summary>
        /// Called by the cgminer API object to fall back to poclbm. The first click queues a stop.
        /// The second action is queued after it, so it selects poclbm by its name without ".exe"
        /// and queues the start only once the stop has run.
        /// </summary>
        private void StopCgminerStartPoclbm()
        {
            
            StartStopBT_Click(this, null);
            UpdateGUI(delegate
            {
                ExeCB.SelectedItem = Global.AllMinerExe[(int)MinerEXE.Poclbm].Replace(".exe", "");
                StartStopBT_Click(this, null);
            });
            return;
        }

        /// <summary>
        /// Sets CloseApp and toggles. When the tab is running, the close request is raised from
        /// MainStop after the miner is down. From a stopped state, the same click starts mining
        /// instead.
        /// </summary>
        private void StopAndClose()
        {
            CloseApp = true;
            StartStopBT_Click(this, null);
        }

        /// <summary>
        /// Changes the FPGA label only for cgminer with DeviceSelectItem at -1. A non-zero count
        /// shows, for example, "+3 FPGA", and a zero count hides the label; in any other case the
        /// label is left as it is.
        /// </summary>
        private void ShowFPGACount(int count)
        {
            UpdateGUI(delegate
            {
                if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Cgminer] && DeviceSelectItem == -1 && count != 0)
                {
                    FPGACountTB.Visibility = System.Windows.Visibility.Visible;
                    FPGACountTB.Text = "+" + count + " FPGA";
                }
                else if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Cgminer] && DeviceSelectItem == -1 && count == 0)
                {
                    FPGACountTB.Visibility = System.Windows.Visibility.Collapsed;
                }
            });
        }
        #endregion
        /// <summary>
        /// Synchronously invokes an empty action at Background priority. The calling thread blocks
        /// until the dispatcher has handled all work queued at higher priority. Errors, such as
        /// having no current application, are swallowed.
        /// </summary>
        public void DoEvents()
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(
                System.Windows.Threading.DispatcherPriority.Background,
                new Action(delegate { }));
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Reapplies every label, tooltip and list entry from Global.AllPhrases after a language
        /// change. The Start/Stop text follows IsStart, not the old text.
        /// </summary>
        public void ChangeLanguage()
        {
            try
            {
                // The device list is rebuilt with the new phrases and the selection is restored at
                // DeviceSelectItem + 1, so -1 maps to index 0. This has its own try so that a
                // failure here does not skip the label updates.
                try
                {
                    int curItem = DeviceSelectItem + 1;
                    FillDeviceCB();
                    DeviceCB.SelectedIndex = curItem;
                }
                catch(Exception) { }
                UserL.Text = Global.AllPhrases["User_MinerUC_Text"].ToString();
                PasswL.Text = Global.AllPhrases["Password_MinerUC_Text"].ToString();
                PoolL.Text = Global.AllPhrases["Pool_MinerUC_Text"].ToString();
                PortL.Text = Global.AllPhrases["Port_MinerUC_Text"].ToString();
                MinerL.Text = Global.AllPhrases["Miner_MinerUC_Text"].ToString();
                StartUpL.Text = Global.AllPhrases["Startup_MinerUC_Text"].ToString();
                BackUpL.Text = Global.AllPhrases["Backup_MinerUC_Text"].ToString();
                KernelLang.Text = Global.AllPhrases["Kernel_MinerUC_Text"].ToString();
                IfL.Text = Global.AllPhrases["IF_MinerUC_Text"].ToString();
                RestartL.Text = Global.AllPhrases["Restarts_MinerUC_Text"].ToString();
                WhenL.Text = Global.AllPhrases["When_MinerUC_Text"].ToString();
                CommandL.Text = Global.AllPhrases["CommandLine_MinerUC_Text"].ToString();
                HashL.Text = Global.AllPhrases["Hashrate_MinerUC_Text"].ToString();
                AcceptL.Text = Global.AllPhrases["Accepted_MinerUC_Text"].ToString();
                PoolName.Text = Global.AllPhrases["Pool_MinerUC_Text"].ToString();
                APIKeyTextBlock.Text = Global.AllPhrases["API_Key_MinerUC_Text"].ToString();
                DeviceTB.Text = Global.AllPhrases["Device_MinerUC_Text"].ToString();

                if (IsStart)
                    StartStopBT.Content = Global.AllPhrases["Stop_Button"].ToString();
                else
                    StartStopBT.Content = Global.AllPhrases["Start_Button"].ToString();
                VectorsProxyTextBlock.Text = Global.AllPhrases["Vectors_MinerUC_Text"].ToString();
                VectorsTB.Text = Global.AllPhrases["Vectors_MinerUC_Text"].ToString();
                AggressionLB.Text = Global.AllPhrases["Aggressioon_MinerUC_Text"].ToString();
                FastloopTB.Text = Global.AllPhrases["Fastloop_MinerUC_Text"].ToString();
                ProxyTB.Text = Global.AllPhrases["Proxy_MinerUC_Text"].ToString();
                PortProxyLB.Text = Global.AllPhrases["Port_MinerUC_Text"].ToString();

                // Clearing the items drops the selection, so the index is set again from
                // TimeFallBack after the three localized units are added.
                TimeFallBackCB.Items.Clear();
                TimeFallBackCB.Items.Add(Global.AllPhrases["Time_Fall_Bac_Sec_MinerUC_Text"]);
                TimeFallBackCB.Items.Add(Global.AllPhrases["Time_Fall_Bac_Min_MinerUC_Text"]);
                TimeFallBackCB.Items.Add(Global.AllPhrases["Time_Fall_Bac_Hour_MinerUC_Text"]);
                TimeFallBackCB.SelectedIndex = TimeFallBack;
                SendEmailCBText.Text = Global.AllPhrases["Send_Message_MinerUC_Text"].ToString();
                SMTPServer_TB.Text = Global.AllPhrases["SMTP_Server_MinerUC_Text"].ToString();
                SMTPPort_TB.Text = Global.AllPhrases["SMTP_Port_MinerUC_Text"].ToString();
                EmailSend_TB.Text = Global.AllPhrases["Email_To_Send_MinerUC_Text"].ToString();
                PasswordEmailSend_TB.Text = Global.AllPhrases["Password_Email_To_Send_MinerUC_Text"].ToString();
                KernelT_CG.Text = Global.AllPhrases["Kernel_MinerUC_Text"].ToString();
                VectorT_Cg.Text = Global.AllPhrases["Vectors_MinerUC_Text"].ToString();
                IntensityT_Cg.Text = Global.AllPhrases["Intensity_MinerUC_Text"].ToString();
                IntensityT_Cg.ToolTip = Global.AllPhrases["Intensity_Descr_MinerUC_Text"].ToString();
                QueueT_Cg.Text = Global.AllPhrases["Queue_MinerUC_Text"].ToString();
                QueueT_Cg.ToolTip = Global.AllPhrases["Queue_Descr_MinerUC_Text"].ToString();
                GPUThread_Cg.Text = Global.AllPhrases["GPU_Thread_MinerUC_Text"].ToString();
                TempTarget_CgBlock.ToolTip = Global.AllPhrases["Target_Descr_MinerUC_Text"].ToString();
                TempOverHeat_CgBlock.ToolTip = Global.AllPhrases["OverHeat_Decr_MinerUC_Text"].ToString();
                TempCutOff_CgBlock.ToolTip = Global.AllPhrases["CuOff_Decr_MinerUC_Text"].ToString();
                ProxyTB_.ToolTip = Global.AllPhrases["Socks_Proxy_Decr_MinerUC_Text"].ToString();
                FailOverChB.ToolTip = Global.AllPhrases["Fail_Over_Descr_MinerUC_Text"].ToString();
                NetDelayChB.ToolTip = Global.AllPhrases["Net_Delay_Descr_MinerUC_Text"].ToString();
                NoPoolDisableChB.ToolTip = Global.AllPhrases["No_Pool_Descr_MinerUC_Text"].ToString();
                NoRestartGPUChB.ToolTip = Global.AllPhrases["No_Resrtart_Descr_MinerUC_Text"].ToString();
                RefreshTimeText_Cg.ToolTip = Global.AllPhrases["Refresh_Int_Descr_MinerUC_Text"].ToString();
                TempTarget_CgBlock.Text = Global.AllPhrases["Target_Temp_MinerUC_Text"].ToString();
                TempOverHeat_CgBlock.Text = Global.AllPhrases["Overheat_Temp_MinerUC_Text"].ToString();
                TempCutOff_CgBlock.Text = Global.AllPhrases["Cutoff_Temp_MinerUC_Text"].ToString();
                EngineTB_Cg_TextBlock.Text =Global.AllPhrases["Engine_Fr_MinerUC_Text"].ToString();
                FailOverTB.Text = Global.AllPhrases["Failover_Only_MinerUC_Text"].ToString();
                NetDelayTB.Text = Global.AllPhrases["Net_Delay_MinerUC_Text"].ToString();
                NoPoolDisableTB.Text = Global.AllPhrases["No_Pool_Disable_MinerUC_Text"].ToString();
                NoRestartGPUTB.Text = Global.AllPhrases["No_Restart_MinerUC_Text"].ToString();
                RefreshTimeText_Cg.Text = Global.AllPhrases["Refresh_Interval_MinerUC_Text"].ToString();
                ExtraFlags_Cg_TextBlock.Text = Global.AllPhrases["Extra_Flags_MinerUC_Text"].ToString();
                MHzTB.Text = Global.AllPhrases["MHz_MinerUC_Text"].ToString();
                msTB.Text = Global.AllPhrases["Ms_MinerUC_Text"].ToString();
                DefaultTB.Text = Global.AllPhrases["Default_Set_MinerUC_Text"].ToString();
                AddDevInCgminer.ToolTip = Global.AllPhrases["Add_Descr_MinerUC_Text"].ToString();
                AutoStartWorker.Text = Global.AllPhrases["Auto_Start_MinerUC_Text"].ToString();
                CPUMiningTB.Text = Global.AllPhrases["Mining_On_Current_CPU_MinerUC_Text"].ToString();
                AllCPU_TB.Text = Global.AllPhrases["All_CPU_MinerUC_Text"].ToString();
                EnableCPUTB.Text = Global.AllPhrases["Enable_CPU_MinerUC_Text"].ToString();
                ThreadCPUTB.Text = Global.AllPhrases["CPU_Thread_MinerUC_Text"].ToString();
                LitecoinTB.Text = Global.AllPhrases["Litecoin_Mining_MinerUC_Text"].ToString();
                UpdateInSummary(-1, "-1", true);
            }
            catch (Exception ex)
            {
                LogFile.Add("ChangeLanguage");
            }
          
        }

        /// <summary>
        /// Switching pools stops the balance timer and hides the balance display. It sets CurPool
        /// from the first added item, so an empty selection throws and is logged. An unknown pool
        /// returns after the key box is cleared and leaves NumberSelPool unchanged. For a known
        /// pool, it sets the expected key length and shows the key saved for the first matching
        /// entry in AllPoolList.
        /// </summary>
        private void PoolNameCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                apikey.Text = "";
                if (updateTimerBalance != null)
                    updateTimerBalance.Dispose();
                updateTimerBalance = null;
                BalanceTB.Visibility = ImgBTC.Visibility = greenBird.Visibility = System.Windows.Visibility.Collapsed;
                CurPool = e.AddedItems[0].ToString();
                sbyte num = FindInMas(CurPool);
                if (num == -1)
                    return;
                NumberSelPool = num;
                CountSymbInAddress = LengthKey[num];
                for (int i = 0, poll_sie = AllPoolList.Count; i < poll_sie; i++)
                {
                    if (AllPoolList[i].Pool == CurPool)
                    {
                        apikey.Text = AllPoolList[i].Adr;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.Add("PoolNameCB_SelectionChanged");
            }
        }
    }
}
