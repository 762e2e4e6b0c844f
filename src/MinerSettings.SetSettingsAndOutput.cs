/*
 * Loads saved miner settings and pool credentials from a delimited string into the WPF controls,
 * and turns each line of miner console output into hash rate, share and hardware error readouts.
 * SetSettings splits on sepGl and reads fields strictly by position through one running index,
 * which it passes by ref to SetCGminerSettings, so the field order must match whatever wrote the
 * string. Output goes from ShowOutData to ShowInvoke, then to a per-miner formatter and parser,
 * then into UpdateGUI callbacks that call SumTotalSharesStales and UpdateInSummary. Running totals
 * (AcceptCur, AcceptTotal, RejCur, RejTotal, HardErrorTotal) and the last share text in Accept are
 * shared across calls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32.TaskScheduler;
using Loya.Dameer;
using System.Text.RegularExpressions;


namespace solvoVo
{
    /// <summary>
    /// Interaction logic for MinerSettings.xaml
    /// </summary>
    public partial class MinerSettings : UserControl
    {
        #region Minersetting

        /// <summary>
        /// Reads the cgminer block of the settings array, starting at param[i] and leaving i just
        /// past the last field read. The optional device list comes first; after it come exactly 20
        /// fixed fields. Integer fields are parsed with Int32.Parse, so a non-numeric value throws
        /// to the caller's catch.
        /// </summary>
        private void SetCGminerSettings(string[] param, ref int i, int length)
        {
            // Comma-separated device numbers that are appended to AllDevCgminer.
            string[] AllDev;
            //Пытаемся прочитать настройки версии 0.5.1.0
            if (length == (8 + Global.CountParam))
            {
                // This list is read only when the whole array has exactly 8 + Global.CountParam
                // fields. Any other length assumes the block starts directly with the kernel
                // index. RemoveEmptyEntries means an empty field adds no devices.
                AllDev = param[i++].Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < AllDev.Length; j++)
                {
                    AllDevCgminer.Add(Int32.Parse(AllDev[j]));
                }
            }
            // The three combo indexes and the slider values are stored as integers, in the order
            // the controls are assigned here.
            KernelCB_CG.SelectedIndex = Int32.Parse(param[i++]);
            WorksizeCB_CG.SelectedIndex = Int32.Parse(param[i++]);
            VectorCB_CG.SelectedIndex = Int32.Parse(param[i++]);
            QueueSlider_CG.Value = Int32.Parse(param[i++]);
            // Each check box is stored as 1 for checked; any other integer, such as 0, unchecks
            // it.
            ProxyCH_Cg.IsChecked = (Int32.Parse(param[i++]) == 1) ? true : false;
            ProxyIpTextB_Cg.Text = param[i++];
            PortProxyTextB_Cg.Text = param[i++];
            IntensitySlider_CG.Value = Int32.Parse(param[i++]);
            GPUThreadSlider_CG.Value = Int32.Parse(param[i++]);
            TempTarget_CgText.Text = param[i++];
            TempOverHeat_CgText.Text = param[i++];
            TempCutOff_CgText.Text = param[i++];
            EngineTB_Cg.Text = param[i++];
            FailOverChB.IsChecked = (Int32.Parse(param[i++]) == 1) ? true : false;
            NetDelayChB.IsChecked = (Int32.Parse(param[i++]) == 1) ? true : false;
            NoPoolDisableChB.IsChecked = (Int32.Parse(param[i++]) == 1) ? true : false;
            NoRestartGPUChB.IsChecked = (Int32.Parse(param[i++]) == 1) ? true : false;
            // A stored -1 means no refresh time and leaves the text box empty; any other integer
            // is shown exactly as written.
            RefreshTime_Cg.Text = (Int32.Parse(param[i]) == -1) ? "" : param[i];
            i++;
            ExtraFlags_Cg.Text = param[i++];
            // Last field of this block; after it, i points at the HD5 flag that SetSettings reads
            // next.
            DefaultSetCH_Cg.IsChecked = (Int32.Parse(param[i++]) == 1) ? true : false;
        }

        /// <summary>
        /// Restores the whole settings page from one string. Fields are consumed in a fixed order,
        /// and optional blocks are chosen by the total field count. Any exception stops the restore
        /// at that point and is logged as "SetSettings". Controls assigned before the failure keep
        /// their new values, and the rest keep their old ones.
        /// </summary>
        public void SetSettings(string settings)
        {
            try
            {
                // StringSplitOptions.None keeps empty fields, so an empty text value still takes
                // up its own position and the later indexes do not shift.
                string[] paramm = settings.Split(new string[] { sepGl }, System.StringSplitOptions.None);
                int i = 0, j;
                ExeCB.SelectedItem = paramm[i++];
                // j is the index of the selected miner executable. It selects this miner's entry
                // in the per-miner arrays VectorsBMas, AggressionLMas and WorksizeLMasInt below.
                j = ExeCB.SelectedIndex;

                // SetCGminerSettings advances i through ref, so the next read continues right
                // after the cgminer block.
                SetCGminerSettings(paramm, ref i, paramm.Length);                

                if (Int32.Parse(paramm[i++]) == 1)
                {
                    HD5CH.IsChecked = true;
                }
                else
                {
                    HD5CH.IsChecked = false;
                }
                // One stored flag is read for every miner in VectorsBMas, but only the current
                // miner's flag is shown in the check box.
                for (int k = 0; k < VectorsBMas.Length; k++)
                {
                    VectorsBMas[k] = (Int32.Parse(paramm[i++]) == 1) ? true : false;
                }
                // The bounds check skips the display when the selected executable has no slot in
                // the array.
                if (j < VectorsBMas.Length)
                {
                    VectorsCH.IsChecked = VectorsBMas[j];
                }
                //0.3.1
                if (Int32.Parse(paramm[i++]) == 1)
                {
                    FastloopCH.IsChecked = true;
                }
                else
                {
                    FastloopCH.IsChecked = false;
                }
                // Aggression levels are read for every miner. A stored -1 means no level, and the
                // combo box is then left unchanged.
                for (int k = 0; k < AggressionLMas.Length; k++)
                {
                    AggressionLMas[k] = Int32.Parse(paramm[i++]);
                }
                if (j < AggressionLMas.Length && AggressionLMas[j] != -1)
                {
                    AgrCB.SelectedIndex = AggressionLMas[j];
                }
                KernelCB.SelectedItem = paramm[i++];
                // Worksize indexes are read for every miner in the same way; only entry j is
                // applied to WorksizeCB.
                for (int k = 0; k < WorksizeLMasInt.Length; k++)
                {
                    WorksizeLMasInt[k] = Int32.Parse(paramm[i++]);
                }
                if (j < WorksizeLMasInt.Length)
                {
                    WorksizeCB.SelectedIndex = WorksizeLMasInt[j];
                }
                ProxyCH.IsChecked = (Int32.Parse(paramm[i++]) == 1) ? true : false;
                ProxyIpTextB.Text = paramm[i++];
                PortProxyTextB.Text = paramm[i++];
                VectorsDiabloTB.Text = paramm[i++];
                TolerancePoclbmTB.Text = paramm[i++];
                FallBackTB.Text = paramm[i++];
                TimeFallBackCB.SelectedIndex = Int32.Parse(paramm[i++]);
                // The saved device index is kept here and applied only at the end, after every
                // other control has been restored.
                int firstCB = Int32.Parse(paramm[i++]);
                PoolNameCB.SelectedItem = paramm[i++];
                apikey.Text = paramm[i++];
                //0.5.1.0
                if (paramm.Length >= (9 + Global.CountParam))
                {
                    // This block runs only when the array has at least 9 + Global.CountParam
                    // fields. It appends a second device list to AllDevCgminer.
                    string[] AllDev = paramm[i++].Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
                    for (int k = 0; k < AllDev.Length; k++)
                    {
                        AllDevCgminer.Add(Int32.Parse(AllDev[k]));
                    }
                    // Skips one field that this method does not read, so that the affinity mask is
                    // taken from the next position.
                    i++;
                    // AffinityMask is assigned before SetProcessCheck is called.
                    AffinityMask = Int32.Parse(paramm[i++]);
                    SetProcessCheck();
                    EnableCPUCB.IsChecked = (Int32.Parse(paramm[i++]) == 1) ? true : false; 
                    // A stored thread count of n selects combo index n - 1, so 4 selects index 3.
                    // Zero or a negative count selects the last item.
                    int countThread = Int32.Parse(paramm[i++]);
                    if(countThread >= 1)
                        CountThreadCPUMiningCB.SelectedIndex = countThread - 1;
                    else
                        CountThreadCPUMiningCB.SelectedIndex = CountThreadCPUMiningCB.Items.Count - 1;
                    EnableLiteCoinCB.IsChecked = (Int32.Parse(paramm[i++]) == 1) ? true : false;

                    // When the box is restored as unchecked, the handler is called directly. Its
                    // effect then applies even if the value did not change and WPF raised no
                    // Unchecked event.
                    SendMessageCB.IsChecked = (Int32.Parse(paramm[i++]) == 1) ? true : false;
                    if (SendMessageCB.IsChecked == false)
                        SendMessageCB_Unchecked(this, null);
                    SMTPServer.Text = paramm[i++];
                    SMTPPort.Text = paramm[i++];
                    EmailUser.Text = paramm[i++];
                    PasswordEmailUser.Password = paramm[i++];
                    AllEmailCombo.SelectedIndex = Int32.Parse(paramm[i++]);
                }
                // Setting a different SelectedIndex raises SelectionChanged. When the index is
                // already the same, the handler is called directly so that the device-dependent
                // logic still runs once.
                if (firstCB != DeviceCB.SelectedIndex)
                {
                    DeviceCB.SelectedIndex = firstCB;
                }
                else
                {
                    DeviceCB_SelectionChanged(this, null);
                }
            }
            catch (Exception)
            {
                // The 1 passed to LogFile.Add marks this entry; the exception itself is not
                // recorded.
                LogFile.Add("SetSettings", 1);
            }
        }

        #endregion

        /// <summary>
        /// Restores primary and secondary pool credentials from eight sepGl-separated fields: user,
        /// password, pool and port for each. If there are fewer than eight fields, the fields
        /// before the missing one are still applied and the failure is logged.
        /// </summary>
        public void SetIdentity(string ident)
        {
            try
            {
                // None keeps empty fields, so a blank password still stays at its own index.
                string[] StrParam = ident.Split(new string[] { sepGl }, System.StringSplitOptions.None);
                UserPrTB.Text = StrParam[0];
                PasswPrTB.Password = StrParam[1];
                PoolPrTB.Text = StrParam[2];
                PortPrTB.Text = StrParam[3];
                UserSecTB.Text = StrParam[4];
                PasswSecTB.Password = StrParam[5];
                PoolSecTB.Text = StrParam[6];
                PortSecTB.Text = StrParam[7];
            }
            catch (Exception)
            {
                LogFile.Add("SetIdentity", 1);
            }
        }

        # region Show Output Command for Miner

        /// <summary>
        /// Entry point for one chunk of miner output. Leading and trailing whitespace is trimmed
        /// before dispatch.
        /// </summary>
        private void ShowOutData(string st)
        {
            ShowInvoke(st.Trim());
        }
        /// <summary>
        /// Phoenix and Ufa32 lines are first rewritten by their formatters, and each line is then
        /// appended to the output text box. Lines equal to CommandHashMS[0] or ReadySt go straight
        /// to the hash box and the log. Other lines go to the Poclbm, Phoenix or Ufa32 parser; for
        /// any other miner they are only appended. All exceptions are ignored.
        /// </summary>
        private void ShowInvoke(string outLine)
        {
            try
            {
               //PhoenixMiner+
               if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Phoenix])
               {
                   outLine = GetFormatStringPhoenix(outLine);
               }
               else if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Ufa32])
               {
                   outLine = GetFormatStringDiablo(outLine);
               } 
               // The formatted line is appended even when a formatter returned an empty string.
               AddCommandInTextBox(outLine);
                //хешрейт майнера
                if (outLine == CommandHashMS[0] || outLine == ReadySt)
                {
                    // The update is wrapped in UpdateGUI, and the worker name is written to the
                    // log together with the status text.
                    UpdateGUI(() => 
                    {
                        HashMHTB.Text = outLine;
                        LogFile.Add(WorkerName + "  " + outLine);
                    });
                }
                //хешрейт miner00
                else
                {
                    // This parser chain has no cgminer branch.
                    if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Poclbm])
                    {
                        ShowInfoFromPoclbm(outLine);
                    }
                    else if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Phoenix])
                    {
                        ShowInfoFromPhoenix(outLine);
                    }
                    else if (CurMiner == Global.AllMinerExe[(int)MinerEXE.Ufa32])
                    {
                        ShowInfoFromDiablo(outLine);
                    }
                }
            }
            catch (Exception)
            { 
            }
        }

        /// <summary>
        /// Cleans one chunk of Ufa32 console output that may contain partial "Waiting..." progress
        /// text. Bare fragments are turned into an empty string, and the real message is returned
        /// without the waiting text or a trailing newline. Any exception returns whatever was
        /// assigned to result so far, which is "" if the failure came before assignment.
        /// </summary>
        private string GetFormatStringDiablo(string line)
        {
            string result = "";
            try
            {
                string word = "Waiting...";
                // without0 is the display copy, with NUL, backspace, carriage return and tab
                // removed.
                string without0 = line.Replace("\0", "").Replace("\b", "").Replace("\r", "").Replace("\t", "");
                // onlyWaiting is a test copy in which every complete "Waiting..." has already been
                // removed. It keeps \r, so the Windows 7 case below can be detected.
                string onlyWaiting = line.Replace("\0", "").Replace("\b", "").Replace("\t", "").Replace("Waiting...", "");

                // The ready and hash-command messages skip the fragment search and pass through
                // unchanged.
                if (without0 != ReadySt && without0 != CommandHashMS[0])
                {
                    // word has 10 characters, so i runs from 1 to 9 and each step tests a fragment
                    // of length i or i + 1.
                    for (int i = 1; i < word.Length; i++)
                    {
                        // Case one: the chunk ends with a newline followed by the first i + 1
                        // letters of the word. For i = 2 the tail tested is "\nWai". The display
                        // copy is then cut down to the same number of final characters.
                        if (onlyWaiting.Substring(onlyWaiting.Length - (2 + i), (2 + i)) == ("\n" + word.Substring(0, (i + 1))))
                        {
                            without0 = without0.Substring(without0.Length - (2 + i), (2 + i));
                            break;
                        }
                        else if (onlyWaiting.Substring(0, i) == word.Substring((word.Length - i), i))
                        {
                            // Case two: the chunk starts with the last i characters of the word,
                            // for example ".." when i = 2. Those i characters are dropped from the
                            // front.
                            without0 = without0.Substring(i, without0.Length - i);
                            break;
                        }
                        else if (onlyWaiting.Substring(onlyWaiting.Length - (2 + i), (2 + i)) == ("\r" + word.Substring(0, (i + 1)))) //на win 7 такое забыли.. Хехе..
                        {
                            // Case three handles the same partial prefix after "\r" instead of
                            // "\n". Only the test copy is trimmed, so the later length check
                            // treats the chunk as a short fragment.
                            onlyWaiting = onlyWaiting.Substring(onlyWaiting.Length - (2 + i), (2 + i));
                            break;
                        }
                    }
                }

                // \r is removed only now, after the tail comparisons that needed it.
                onlyWaiting = onlyWaiting.Replace("\r", "");

                // A remaining test copy shorter than 12 characters counts as a progress fragment
                // and produces an empty result, unless it is one of the two status messages.
                if (onlyWaiting.Length < 12 && without0 != ReadySt && without0 != CommandHashMS[0])
                {
                    result = "";
                }
                else
                {
                    // Otherwise every complete "Waiting..." is removed from the display copy.
                    result = without0.Replace(word, "");
                }
                // Drops one trailing newline. An empty result throws here, and the catch still
                // returns "".
                if (result.Substring((result.Length - 1), 1) == "\n")
                {
                    result = result.Substring(0, result.Length - 1);
                }
            }
            catch (Exception)
            { 
            }
            return result;        
        }

        //новый формат строки Phoenix
        private string GetFormatStringPhoenix(string line)
        {
            // Extracts the bracketed status groups from a Phoenix console chunk. The text is split
            // into pieces that each start with "[", and pieces containing a double space act as
            // boundaries. Any exception returns the text collected so far.
            string result = "";
            try
            {
                // NUL and backspace characters are removed before the text is split.
                string without0 = line.Replace("\0", "").Replace("\b", "");
                // Splitting on "[" drops the bracket and, with RemoveEmptyEntries, any empty
                // piece. The loop below adds the bracket back to each piece.
                string[] stringsHash = without0.Split(new string[] { "[" }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < stringsHash.Length; i++)
                {
                    stringsHash[i] = "[" + stringsHash[i];
                }
                // A first piece that contains "/sec", or contains both ":" and "/", is treated as
                // a status line. The result then takes pieces from the start up to the first piece
                // with a double space. For example, "[A /sec]", "[B]", "[C  x]" gives "[A
                // /sec][B]".
                if (stringsHash[0][0] == '[' && (stringsHash[0].Contains("/sec") || stringsHash[0].Contains(":") && stringsHash[0].Contains("/")))
                {
                    foreach (var temp in stringsHash)
                    {
                        if (temp.Contains("  "))
                            break;
                        else
                            result += temp;
                    }
                }
                else
                {
                    // Otherwise the first piece containing a double space is found, and the pieces
                    // after it are joined up to the next such piece.
                    for (int i = 0; i < stringsHash.Length; i++)
                    {
                        if (stringsHash[i].Contains("  "))//если есть хеширование (и share)
                        {                            
                            for (int j = i + 1; j < stringsHash.Length; j++)
                            {
                                if (stringsHash[j].Contains("  "))
                                    break;
                                else
                                    result += stringsHash[j];
                            }
                            break;
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
            // Embedded CRLF pairs are removed from the joined text.
            return result.Replace("\r\n", "");
        }

        //Cgminer
        private void ShowInfoFromCgminer(string outline)
        {
            // Parses one cgminer device summary string. It sums each counter over the devices
            // reported Alive, counts living FPGA devices, and changes miners or closes when none
            // are left. It then shows the totals through UpdateGUI. Failures are ignored silently.
            try
            {
                // Indexes into forLog follow this order: 0 is the 5-second MH/s, 1 accepted, 2
                // rejected, 3 hardware errors and 4 the average MH/s.
                string[] ForStr = new string[] {",MHS 5s=", ",Accepted=", ",Rejected=", ",Hardware Errors=", ",MHS av=" };
                outline = outline.Replace("\0", "");
                Double[] forLog = new Double[5];
                for (int i = 0; i < forLog.Length; i++)
                {
                    forLog[i] = 0;
                }
                List<int> indexDeleted = new List<int>();
                //в начале дефолтных настроек может прый пробел! поэтому выше посылаемая строка начила наывться с индекса 0
                string[] AllParam = outline.Split(new string[] { ",Status=" }, StringSplitOptions.RemoveEmptyEntries);
                // Piece i (i ≥ 1) starts with the status of the i-th device. Positions whose first
                // comma field lacks "Alive" are recorded so that the sums below skip them.
                for (int i = 1; i < AllParam.Length; i++)
                {
                    string[] forCheck = AllParam[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    if (!forCheck[0].Contains("Alive"))
                        indexDeleted.Add(i);
                }

                // For each key, piece j holds the value after the key's j-th occurrence. It is
                // paired with device j by position. With two devices where the second is not
                // Alive, indexDeleted is {2}, and "MHS 5s=100.5" and "200" add up to 100.5.
                for (int i = 0; i < ForStr.Length; i++)
                {
                    string[] AllParam1 = outline.Split(new string[] { ForStr[i] }, StringSplitOptions.RemoveEmptyEntries);
                    for (int j = 1; j < AllParam1.Length; j++)
                    {
                        if (indexDeleted.Contains(j))
                        {
                            continue;
                        }
                        // Only the text up to the next comma is parsed as the value.
                        string[] forSaveLog = AllParam1[j].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // The decimal separator is swapped before Double.Parse so that values
                        // parse under the current number format.
                        forLog[i] += Double.Parse(forSaveLog[0].Replace(oldSepDouble, newSepDouble));                        
                    }                
                }


                //FPGA miner start if stop 
                int currentCountFPGA = 0;
                // Devices are split by "|"; each record is checked separately.
                string[] allParamFPGA = outline.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                string[] forCheckAliveFPGA;
                for (int i = 0; i < allParamFPGA.Length; i++)
                {
                    forCheckAliveFPGA = allParamFPGA[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    string[] forCheckAliveFPGA2 = allParamFPGA[i].Split(new string[] { ",Status=" }, StringSplitOptions.RemoveEmptyEntries);
                    // The && short-circuits, so the ",Status=" split is only indexed for records
                    // whose first field contains "PGA=".
                    if (forCheckAliveFPGA[0].Contains("PGA=") && forCheckAliveFPGA2[1].Contains("Alive,"))
                        currentCountFPGA++;                
                }
                // ShowFPGACount is called only when the count changes, not on every update.
                if (currentCountFPGA != CountFPGAGl)
                {
                    CountFPGAGl = currentCountFPGA;
                    ShowFPGACount(currentCountFPGA);
                }
                //All miners (CPU/GPU/FPGA) is stop. Reserv miner running.
                if (CountFPGAGl == 0)
                {
                    // With no living FPGA devices, this check runs on every call.
                    // Global.OnlyNvidiaAndNosSettings switches from cgminer to poclbm.
                    if (Global.OnlyNvidiaAndNosSettings)
                        StopCgminerStartPoclbm();

                    // AlwaysClose is set before StopAndClose, so repeated calls close only once.
                    if (Global.NoVideoCardInsystem && AlwaysClose == false)
                    {
                        AlwaysClose = true;
                        StopAndClose();
                    }
                }

                // forLog is captured by the callback, so the values shown are the ones summed in
                // this call.
                UpdateGUI(() =>
                      {
                          double hash = 0;
                          string shareRejAll = string.Format(ForShowShares, AcceptTotal, RejTotal);
                          try
                          {
                              try
                              {
                                  // In optimisation mode the average hash rate is stored per run
                                  // and per video card. An index error there is ignored and the
                                  // display still updates.
                                  if (IsOptimal)
                                  {
                                      Global.HashOptimal[Global.CountHashOptimal, NumberVideoGlobal] = forLog[4];
                                  }
                              }
                              catch (Exception)
                              {
                              }
                              HashMHTB.Text = forLog[0] + " MH/s";
                              hash = forLog[0];
                              // The "Started" line is written only for the first positive hash
                              // rate while ShowStartCG is still set.
                              if (hash > 0 && ShowStartCG == true)
                              {
                                  AddCommandInTextBox(string.Format("{0} Started", DateTime.Now));
                                  ShowStartCG = false;
                              }
                          }
                          catch (Exception)
                          {
                          }
                          //шары
                          if (Accept != forLog[1].ToString() && forLog[1] != 0)
                          {
                              // Accept keeps the last processed accepted count as text, so totals
                              // are added only when the count changes and is not zero.
                              Accept = forLog[1].ToString();
                              try
                              {
                                  SumTotalSharesStales(forLog[1].ToString(), forLog[2].ToString(), forLog[3].ToString());
                                  shareRejAll = string.Format(ForShowShares, AcceptTotal, RejTotal);
                                  AcceptedTB.Text = shareRejAll;
                                  LastAtTB.Visibility = System.Windows.Visibility.Visible;
                                  LastAtTB.Text = Global.AllPhrases["Last_Text"].ToString();
                                  TimeAcceptTB.Text = System.DateTime.Now.ToString();                             
                              }
                              catch (Exception)
                              {
                              }
                          }
                          // Runs for every parsed line, whether or not the shares changed.
                          UpdateInSummary(hash, shareRejAll, false);
                      }
                    );
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        ///  Хешрейт для Poclbm
        /// </summary>
        private void ShowInfoFromPoclbm(string outLine)
        {
            // Parses a poclbm status line: the hash rate is the first space-separated token after
            // the first "[", and the share counts come from the piece after the second "[". A line
            // with fewer than two pieces exits through the outer catch.
            try
            {
                string[] AllParam = outLine.Split(new string[] { "[" }, StringSplitOptions.RemoveEmptyEntries);
                //AllParam[0] - хеш и температура, AllParam[1] - температура и все остальное
                //22:49:41] 172 Khash/sec[43°C 109/28|0g849h58f9a88Gc, 1bg8h78f22a43Gb]                
                string[] hashAndTemper = AllParam[1].Split(new char[] { ' ' });
                // A value that cannot be parsed still shows text, but leaves hashRate at 0 for the
                // summary.
                UpdateGUI(() =>
                    {
                        double hashRate = 0;
                        string shareRejAll = string.Format(ForShowShares, AcceptTotal, RejTotal);
                        try
                        {
                            HashMHTB.Text = hashAndTemper[0] + " MH/s";
                            hashRate = Double.Parse(hashAndTemper[0].Replace(oldSepDouble, newSepDouble));
                        }
                        catch (Exception)
                        {
                        }
                        // The regular expression removes a space followed by a parenthesised
                        // token, such as " (0.54%)". The "Rej: " label is removed next, and the
                        // rest is split on "/".
                        string replsr = Regex.Replace(AllParam[2], @"\s\(\S*", "");
                        string repl = replsr.Replace("Rej: ", "");
                        // Element 0 is taken as rejected and element 1 as accepted; they are
                        // passed to SumTotalSharesStales in the order accepted, rejected.
                        string[] shareAndReject = repl.Split(new char[] { '/' });
                        //2] Rej: 1/186 (0.54%) 5sAvg: 1.02/sec 
                        //08:24:36] Accepted: 22/44 (50.00%)                   
                        //шары
                        if (Accept != shareAndReject[1] && shareAndReject[1] != "0")
                        {
                            // Remembers the raw accepted text, so an unchanged count is not
                            // processed again.
                            Accept = shareAndReject[1];
                            try
                            {
                                SumTotalSharesStales(shareAndReject[1], shareAndReject[0]);
                                shareRejAll = string.Format(ForShowShares, AcceptTotal, RejTotal);
                                AcceptedTB.Text = shareRejAll;
                                if (shareAndReject[1] != "0")
                                {
                                    LastAtTB.Visibility = System.Windows.Visibility.Visible;
                                    LastAtTB.Text = Global.AllPhrases["Last_Text"].ToString();
                                    TimeAcceptTB.Text = System.DateTime.Now.ToString();
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        UpdateInSummary(hashRate, shareRejAll, false);
                    });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Turns cumulative counts reported by the miner into running totals. Only the difference
        /// from the last value seen is added. For example, AcceptCur 10 and a new count of 13 add 3
        /// to AcceptTotal and set AcceptCur to 13. Parse failures are logged as
        /// "SumTotalSharesStales".
        /// </summary>
        private void SumTotalSharesStales(string accept, string rejec, params string[] hardError)//хардварный тоже может быть
        {
            try
            {
                ulong accep = ulong.Parse(accept);
                ulong rejct = ulong.Parse(rejec);
                string tempFor;
                // Equal counts add nothing and create no combo box entry.
                if (accep != AcceptCur)
                {
                    AcceptTotal += (accep - AcceptCur);
                    AcceptCur = accep;
                    // Only poclbm and cgminer get an "Accepted" history entry in the combo box.
                    if ((CurMiner == Global.AllMinerExe[(int)MinerEXE.Poclbm] || CurMiner == Global.AllMinerExe[(int)MinerEXE.Cgminer]))
                    {
                        tempFor = "Accepted: " + accep + " at " + System.DateTime.Now.ToString();
                        AddInCombobox(tempFor);
                    }
                }

                if (rejct != RejCur)
                {
                    RejTotal += (rejct - RejCur);
                    RejCur = rejct;
                    if ((CurMiner == Global.AllMinerExe[(int)MinerEXE.Poclbm] || CurMiner == Global.AllMinerExe[(int)MinerEXE.Cgminer]))
                    {
                        tempFor = "Rejected: " + rejct + " at " + System.DateTime.Now.ToString();
                        AddInCombobox(tempFor);
                    }
                }

                // The hardware error count is handled only when exactly one extra value is passed.
                // It replaces HardErrorTotal instead of being added to it.
                if (hardError.Length == 1)
                {
                    //Harware error
                    ulong tempHard = HardErrorTotal;
                    HardErrorTotal = ulong.Parse(hardError[0]);
                    // An increase is logged and added to the combo box history; an equal or lower
                    // count is only stored.
                    if (HardErrorTotal > tempHard)
                    {
                        LogFile.Add(string.Format("Hardware error: {0}", HardErrorTotal));
                        AddInCombobox(string.Format("Hardware error: {0} at {1}", HardErrorTotal, DateTime.Now));
                    }
                }
            }
            catch (Exception)
            {
                LogFile.Add("SumTotalSharesStales", 1);
            }
        }

        //Обновление списков, процесс работает, если выбрано показывать список
        private void UpdateInSummary(double hash, string shareStale, bool dontReadShare, params int[] flag)
        {
            // Rewrites this worker's row in the shared summary list. Nothing happens when
            // NumberInSummaryList is -1, meaning the row is not shown.
            try
            {
                if (NumberInSummaryList == -1)//не показываем
                    return;

                // The current list is read so that fields this call does not set are copied from
                // the existing row.
                List<WorkerInSummary> temp = WorkWithSummaryList.Read();
                WorkerInSummary worker = new WorkerInSummary();
                // Without flags the button text is copied from StartStopBT. Exactly two flags
                // select the Stop phrase, and any other number of flags selects the Start phrase.
                if (flag.Length == 0)
                    worker.ButtonContent = StartStopBT.Content.ToString();
                else
                    if (flag.Length == 2)
                        worker.ButtonContent = Global.AllPhrases["Stop_Button"].ToString();
                    else
                        worker.ButtonContent = Global.AllPhrases["Start_Button"].ToString();
                // A negative hash keeps the previous rate; zero is stored as zero.
                if (hash >= 0)
                    worker.HashDoub = hash;
                else
                    worker.HashDoub = temp[NumberInSummaryList].HashDoub;
                worker.IsAutoStart = temp[NumberInSummaryList].IsAutoStart;


                // With dontReadShare the old share text is kept for display. The accepted and
                // rejected fields below are still parsed from the new shareStale.
                if (dontReadShare == true)
                    worker.Share_Stale = temp[NumberInSummaryList].Share_Stale;
                else
                    worker.Share_Stale = shareStale;
                SetWorkerAcceptedRejectedShares(ref worker, shareStale);
                // The row is matched by NameWorkerInSummaryList, not by its index.
                WorkWithSummaryList.ChangeInList(worker, NameWorkerInSummaryList);
            }
            catch (Exception)
            {
                LogFile.Add("UpdateInSummary", 1);
            }
        }

        /// <summary>
        /// Parses accepted and rejected counts out of formatted share text by splitting on
        /// parentheses. For example, "12 (3)" gives the pieces "12 " and "3", which become 12
        /// accepted and 3 rejected.
        /// </summary>
        private void SetWorkerAcceptedRejectedShares(ref WorkerInSummary worker, string shares)
        {
            try
            {
                string[] temp = shares.Split(new string[] { "(", ")" }, StringSplitOptions.RemoveEmptyEntries);
                // With fewer than two pieces, or when parsing fails, the worker's counts are left
                // as they were.
                if (temp.Length >= 2)
                {
                    try
                    {
                        ulong accepted = ulong.Parse(temp[0].Trim());
                        ulong rejected = ulong.Parse(temp[1].Trim());
                        worker.Accepted = accepted;
                        worker.Rejected = rejected;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
                LogFile.Add("SetWorkerAcceptedRejectedShares", 1);
            }
        }

        //172.09 Mhash/s (51°C) [31.42/31.00] Accepted: 0/11 (0.00%) [3bf2chf9aa4d] [1bf7chf4b3c0]   
        //172.77 Mhash/s (51°C) [31.42/31.32] Accepted: 0/11 (0.00%) [3bf2chf9aa4d] [1bf7chf4b3c0]
        //176.15 Mhash/s (54°C) [31.71/32.25] Accepted: 0/11 (0.00%) [3bf2chf9aa4d] [1bf7chf4b3c0]
        private void ShowInfoFromPhoenix(string outLine)
        {
            // Parses a Phoenix status line into the hash rate and share counts. It acts only on
            // lines with at least three bracket-separated pieces whose first piece has no ":",
            // which leaves out timestamp-prefixed log lines.
            try
            {
                string[] AllParam = outLine.Split(new string[] { "[", "]" }, StringSplitOptions.RemoveEmptyEntries);
                if (AllParam.Length >= 3 && !AllParam[0].Contains(":"))
                {
                    UpdateGUI(() =>
                        {
                            double hash = 0;
                            string shareRejAll = string.Format(ForShowShares, AcceptTotal, RejTotal);
                            // Every space-led token is removed, which leaves the leading number.
                            // "172.09 Mhash/s (51°C) " becomes "172.09".
                            string replacer = (Regex.Replace(AllParam[0], @"\s\S*", ""));
                            HashMHTB.Text = replacer + " MH/s";
                            hash = Double.Parse(replacer.Replace(oldSepDouble, newSepDouble));

                            // A share text containing "0 Accepted" is skipped, as is the share
                            // text already processed.
                            if (Accept != AllParam[2]  && !AllParam[2].Contains("0 Accepted"))
                            {
                                try
                                {
                                    // Pieces 2 and 4 are reduced to their leading tokens and used
                                    // as the accepted and rejected counts. An error, for example
                                    // when piece 4 is missing, is ignored.
                                    string share = Regex.Replace(AllParam[2], @"\s\S*", "");
                                    string reject = Regex.Replace(AllParam[4], @"\s\S*", "");
                                    SumTotalSharesStales(share, reject);
                                    shareRejAll = string.Format(ForShowShares, AcceptTotal, RejTotal);
                                    LastAtTB.Visibility = System.Windows.Visibility.Visible;
                                    AcceptedTB.Text = shareRejAll;
                                    LastAtTB.Text = Global.AllPhrases["Last_Text"].ToString();
                                    TimeAcceptTB.Text = System.DateTime.Now.ToString();
                                }
                                catch (Exception)
                                {
                                }
                                // Set after the try block, so a failed parse is still marked as
                                // processed and is not retried on the same text.
                                Accept = AllParam[2];
                            }
                            UpdateInSummary(hash, shareRejAll, false);
                        });
                }
            }
            catch (Exception)
            {
            }
        }


      //0.513MH/s/0/0kh/s|accept: 101 reject: 2 hwerror: 0 bad: 0 stale: 0 I: 127|13:37:25.923|
        // 0.513MH/s/0/0kh/s|accept: 101 reject: 2 hwerror: 0 bad: 0 stale: 0 I: 127|13:37:25.923| 
        private void ShowInfoFromDiablo(string outLine)
        {
            // Parses the pipe-separated Ufa32 status line that ShowInvoke passes in. Lines that do
            // not have exactly four fields are ignored.
            try
            {
                // The current totals are pre-formatted, so the summary shows them even when no new
                // shares arrive.
                string shareRejAll = string.Format(ForShowShares, AcceptTotal, RejTotal);
                string[] AllParam = outLine.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                if (AllParam.Length == 4)
                {
                    UpdateGUI(() =>
                        {
                            // The first slash-separated part of field 0 holds the hash rate. Any
                            // text up to a colon is removed before parsing, and the rate is shown
                            // to three decimals.
                            string[] temper = AllParam[0].Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                            double hash = Double.Parse(Regex.Replace(temper[0], @"\S*:", "").Replace(oldSepDouble, newSepDouble));
                            HashMHTB.Text = hash.ToString("0.000") + " MH/s";

                            // The share field is processed only when it changed and is not
                            // "accept: 0".
                            if (Accept != AllParam[1] &&  !AllParam[1].Contains("accept: 0"))
                            {
                                try
                                {
                                    // Every token ending in a colon is removed from fields 1 and
                                    // 2. The rest is passed to SumTotalSharesStales as its two
                                    // counts, and an error there is ignored.
                                    string shareRejStl = Regex.Replace(AllParam[1], @"\S*:", "").Trim();
                                    string hardError = Regex.Replace(AllParam[2], @"\S*:", "").Trim();
                                    SumTotalSharesStales(shareRejStl, hardError);
                                    shareRejAll = string.Format(ForShowShares, AcceptTotal, RejTotal);
                                    LastAtTB.Visibility = System.Windows.Visibility.Visible;
                                    AcceptedTB.Text = shareRejAll;
                                    LastAtTB.Text = Global.AllPhrases["Last_Text"].ToString();
                                    TimeAcceptTB.Text = System.DateTime.Now.ToString();
                                }
                                catch (Exception)
                                {
                                }
                                // Stores the raw share field, so the same text is not counted
                                // again.
                                Accept = AllParam[1];
                            }
                            // The summary row is refreshed with the parsed rate on every accepted
                            // line.
                            UpdateInSummary(hash, shareRejAll, false);
                        });
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
