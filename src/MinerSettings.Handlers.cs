/*
 * Event handlers for a WPF miner-settings control, which copy each text box, check box, slider and
 * combo box value into fields of this partial class as soon as the user changes it. Choosing a
 * miner executable switches which option panels are visible, refills the device list and restores
 * options saved per miner in arrays indexed by the miner's position in ExeCB. Some handlers also
 * act on a running miner: intensity changes go to API_Cgminer_obj, and the CPU check boxes become
 * a processor affinity bit mask applied to MainProc. The auto-start check box flags the current
 * worker in the summary list through WorkWithSummaryList. SetCombo fills the combo boxes, and the
 * index-based handlers depend on the item order it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;
using System.Net.NetworkInformation;
using System.Management;
using System.Net.Mail;
using Microsoft.Win32.TaskScheduler;
using Loya;
using Loya.Dameer;
using System.Security.Permissions;
using System.Security.Principal;


namespace solvoVo
{
    /// <summary>
    /// Interaction logic for MinerSettings.xaml
    /// </summary>
    public partial class MinerSettings : UserControl
    {
        #region Balance Update

        /// <summary>
        /// Acts only when the text looks like a complete address: for the pool at PoolNameGl[11]
        /// any non-empty text counts, and for every other pool the trimmed text must have exactly
        /// CountSymbInAddress characters. The address is recorded against the current pool, and
        /// balance polling is restarted for it.
        /// </summary>
        private void apikey_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                if ((CurPool == PoolNameGl[11] && apikey.Text.Length != 0) || apikey.Text.Trim().Length == CountSymbInAddress)
                {
                    this.PoolAndAddressCurLoc.Adr = apikey.Text.Trim();
                    this.PoolAndAddressCurLoc.Pool = CurPool;
                    this.CheckPoolAdr();
                    // The old timer is disposed first so that only one GetBalance poll runs at a
                    // time. The new timer fires at once (TimeSpan.Zero) and then every
                    // timerUpdateBalance.
                    if (this.updateTimerBalance != null)
                        this.updateTimerBalance.Dispose();
                    this.updateTimerBalance = new Timer(this.GetBalance, null, TimeSpan.Zero, this.timerUpdateBalance);
                }
            }
            catch (Exception)
            {
                // Any exception is swallowed and logged under the handler's name, so a bad address
                // never escapes to the UI thread.
                LogFile.Add("apikey_TextChanged", 1);
            }
        }
        #endregion

        #region CheckPoolAdr
        /// <summary>
        /// There are three pool, each with their address
        /// Therefore, we save the address to your pool, which is the current user.
        /// as you change it, we always have access to the desired account
        /// </summary>
        private void CheckPoolAdr()
        {
            try
            {
                // Searches AllPoolList for an entry with the current pool's name and overwrites
                // the address of the first match. If no entry matches, a new one is appended, so
                // this method adds at most one entry per pool name.
                bool IsPoolFound = false;
                for (byte i = 0; i < AllPoolList.Count; i++)
                {
                    if (AllPoolList[i].Pool == PoolAndAddressCurLoc.Pool)
                    {
                        AllPoolList[i].Adr = this.PoolAndAddressCurLoc.Adr;
                        IsPoolFound = true;
                        break;
                    }
                }
                if (!IsPoolFound)
                {
                    PoolAdrWork temp = new PoolAdrWork(PoolAndAddressCurLoc.Pool, PoolAndAddressCurLoc.Adr);
                    AllPoolList.Add(temp);
                }
            }
            catch (Exception)
            {
                LogFile.Add("CheckPoolAdr", 1);
            }
        }
        #endregion

        #region Sets Methods
      
        /// <summary>
        /// Set architect 2
        /// </summary>
        public void SetDiabloExe()
        {
            try
            {
                // ExeCB items are stored without the ".exe" suffix, so the extension is removed
                // before selecting. A change of selection raises ExeCB_SelectionChanged, which
                // reconfigures the panels for this miner.
                ExeCB.SelectedItem = Global.AllMinerExe[(int)MinerEXE.Ufa32].Replace(".exe", "");
            }
            catch (Exception)
            {
                LogFile.Add("SetDiabloExe", 1);
            }
        }
        public void SetCgminerExe()
        {
            try
            {
                // In the cgminer device list, index 0 is the "all devices" entry (see
                // DeviceCB_SelectionChanged), so this selects every device.
                ExeCB.SelectedItem = Global.AllMinerExe[(int)MinerEXE.Cgminer].Replace(".exe", "");
                DeviceCB.SelectedIndex = 0;
                // Checking this box runs DefaultSetCH_Cg_Checked, which hides the advanced cgminer
                // panels and sets the intensity to the -11 default marker.
                DefaultSetCH_Cg.IsChecked = true;
            }
            catch (Exception)
            {
                LogFile.Add("SetCgminerExe", 1);
            }
        }
        #endregion

        #region Pools
        /// <summary>
        /// The primary (Pr) and secondary (Sec) pool handlers below copy the control's value into a
        /// field on every keystroke, so those fields always hold the current text, even when it is
        /// incomplete.
        /// </summary>
        private void UserPrTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            UserPrL = UserPrTB.Text;
        }

        /// <summary>
        /// A PasswordBox exposes its value only through Password, so the PasswordChanged event is
        /// used here instead of TextChanged.
        /// </summary>
        private void PasswPrTB_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswPrL = PasswPrTB.Password;
        }

        private void PoolPrTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            PoolPrL = PoolPrTB.Text;
        }

        private void PortPrTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            PortPrL = PortPrTB.Text;
        }

        private void UserSecTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            UserSecL = UserSecTB.Text;
        }

        private void PasswSecTB_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswSecL = PasswSecTB.Password;
        }

        private void PoolSecTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            PoolSecL = PoolSecTB.Text;
        }

        private void PortSecTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            PortSecL = PortSecTB.Text;
        }
        #endregion

        #region Miner and device
        private void ExeCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedItem is null while the items are being cleared or refilled, and nothing
                // can be configured then.
                if (ExeCB.SelectedItem == null)
                    return;
                // The ".exe" removed for display is added back so the name can be found in
                // Global.AllMinerExe. If it is not found, IndexOf returns -1, the FoldersMiner
                // lookup throws, and the catch below logs the error.
                CurMiner = ExeCB.SelectedItem + ".exe";
                int miner = Array.IndexOf(Global.AllMinerExe, CurMiner);
                CurFolder = FolderWithAllMiner + "\\" + FoldersMiner[miner];
                bool cg = miner == (int)MinerEXE.Cgminer;
                // The advanced cgminer block is shown only when default settings are off. Hidden
                // keeps its layout space, while Collapsed on the other panels removes theirs.
                AdvCgminer.Visibility = cg && DefaultSetCH_Cg.IsChecked != true ? Visibility.Visible : Visibility.Hidden;
                MiningOnCPUandLiteSP.Visibility = ChooseDeviceCGminer.Visibility = AddDevInCgminer.Visibility = DefaultSetCH_Cg.Visibility = DefaultTB.Visibility = cg ? Visibility.Visible : Visibility.Collapsed;
                AdvPropGR2.Visibility = cg ? Visibility.Collapsed : Visibility.Visible;
                PoolsSettingPoclbmGR.Visibility = miner == (int)MinerEXE.Poclbm ? Visibility.Visible : Visibility.Collapsed;
                // The Ufasoft block is matched against the Ufa64Exe name rather than a MinerEXE
                // index.
                BlockUfasoft.Visibility = CurMiner == Ufa64Exe ? Visibility.Visible : Visibility.Collapsed;
                // Refilling the device list can raise DeviceCB_SelectionChanged with index -1,
                // which that handler ignores.
                FillDeviceCB();

                // Restores the options saved for this miner. The bounds checks allow the arrays to
                // be shorter than the ExeCB list, and an aggression value of -1 means nothing has
                // been saved. Setting these controls raises their own handlers, which write the
                // same values back into the arrays.
                int j = ExeCB.SelectedIndex;
                if (j < VectorsBMas.Length)
                    VectorsCH.IsChecked = VectorsB = VectorsBMas[j];
                if (j < AggressionLMas.Length && AggressionLMas[j] != -1)
                    AgrCB.SelectedIndex = AggressionLMas[j];
                if (j < WorksizeLMasInt.Length)
                    WorksizeCB.SelectedIndex = WorksizeLMasInt[j];
            }
            catch (Exception)
            {
                LogFile.Add("ExeCB_SelectionChanged", 1);
            }
        }

        private void DeviceCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Each value written below is derived from DeviceCB.SelectedIndex.
                if (DeviceCB.SelectedIndex == -1) // the list is being refilled
                    return;
                // Ufa32 and cgminer lists start with an "all devices" entry, so their indexes are
                // shifted down by one. For example, index 0 becomes -1 (all) with DeviceL "", and
                // index 2 becomes device 1.
                bool withSelectAll = CurMiner == Global.AllMinerExe[(int)MinerEXE.Ufa32] || CurMiner == Global.AllMinerExe[(int)MinerEXE.Cgminer];
                DeviceSelectItem = withSelectAll ? DeviceCB.SelectedIndex - 1 : DeviceCB.SelectedIndex;
                PlatformNumb = 0;
                DeviceNumb = DeviceSelectItem;
                DeviceL = DeviceSelectItem == -1 ? "" : DeviceSelectItem.ToString();
                // AllDevCgminer stores raw DeviceCB indexes, not shifted ones. Setting IsChecked
                // raises the Checked/Unchecked handlers, which add or remove this same index, so
                // the set ends up unchanged.
                ChooseDeviceCGminer.IsChecked = AllDevCgminer.Contains(DeviceCB.SelectedIndex);
            }
            catch (Exception)
            {
                LogFile.Add("DeviceCB_SelectionChanged", 1);
            }
        }
        #endregion

        #region Proxy, poclbm, phoenix, diablo and ufasoft options
        /// <summary>
        /// The proxy address and port boxes are editable only while the proxy is switched on. Their
        /// last text is kept in the fields even after the proxy is switched off.
        /// </summary>
        private void ProxyCH_Checked(object sender, RoutedEventArgs e)
        {
            IsProxy = true;
            ProxyIpTextB.IsEnabled = PortProxyTextB.IsEnabled = true;
        }

        private void ProxyCH_Unchecked(object sender, RoutedEventArgs e)
        {
            IsProxy = false;
            ProxyIpTextB.IsEnabled = PortProxyTextB.IsEnabled = false;
        }

        private void IpTextB_TextChanged(object sender, TextChangedEventArgs e)
        {
            ProxyIpTextL = ProxyIpTextB.Text;
        }

        private void PortProxyTextB_TextChanged(object sender, TextChangedEventArgs e)
        {
            PortProxyL = PortProxyTextB.Text;
        }

        private void HD5CH_Checked(object sender, RoutedEventArgs e)
        {
            HD5B = true;
        }

        private void HD5CH_Unchecked(object sender, RoutedEventArgs e)
        {
            HD5B = false;
        }

        private void VectorsCH_Checked(object sender, RoutedEventArgs e)
        {
            SetVectorsB(true);
        }

        private void VectorsCH_Unchecked(object sender, RoutedEventArgs e)
        {
            SetVectorsB(false);
        }

        /// <summary>
        /// Updates both the global flag and the slot of the currently selected miner. That slot is
        /// what ExeCB_SelectionChanged restores when the user returns to this miner.
        /// </summary>
        private void SetVectorsB(bool on)
        {
            VectorsB = on;
            if (ExeCB.SelectedIndex >= 0 && ExeCB.SelectedIndex < VectorsBMas.Length)
                VectorsBMas[ExeCB.SelectedIndex] = on;
        }

        private void FastloopCH_Checked(object sender, RoutedEventArgs e)
        {
            FastLoopB = true;
        }

        private void FastloopCH_Unchecked(object sender, RoutedEventArgs e)
        {
            FastLoopB = false;
        }

        private void VectorsDiabloTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            VectorsDiabloL = VectorsDiabloTB.Text;
        }

        /// <summary>
        /// SetCombo fills AgrCB with 1..13, so index i stands for aggression i+1: index 4 gives
        /// AggressionL "5". The index, not the text, is what is saved for the current miner.
        /// </summary>
        private void AgrCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            AggressionL = AgrCB.SelectedItem == null ? "" : AgrCB.SelectedItem.ToString();
            if (ExeCB.SelectedIndex >= 0 && ExeCB.SelectedIndex < AggressionLMas.Length)
                AggressionLMas[ExeCB.SelectedIndex] = AgrCB.SelectedIndex;
        }

        /// <summary>
        /// KernelCB holds phatk, phatk2 and poclbm in that order, so KernelPhoenixInt 0 means
        /// phatk.
        /// </summary>
        private void KernelCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            KernelPhoenixInt = KernelCB.SelectedIndex;
            KernelL = KernelCB.SelectedItem == null ? "" : KernelCB.SelectedItem.ToString();
        }

        /// <summary>
        /// WorksizeCB holds powers of two from 1 to 1024, so index 5 gives WorksizeL "32". The
        /// index is saved per miner, as in AgrCB_SelectionChanged.
        /// </summary>
        private void WorksizeCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            WorksizeL = WorksizeCB.SelectedItem == null ? "" : WorksizeCB.SelectedItem.ToString();
            if (ExeCB.SelectedIndex >= 0 && ExeCB.SelectedIndex < WorksizeLMasInt.Length)
                WorksizeLMasInt[ExeCB.SelectedIndex] = WorksizeCB.SelectedIndex;
        }

        /// <summary>
        /// The first entry means one thread, so the count is the index plus one. A cleared
        /// selection (-1) gives 0.
        /// </summary>
        private void NumbThrCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NumbThrCPUL = NumbThrCB.SelectedIndex + 1;
        }

        private void TemVideoTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            // TryParse writes 0 into TempVideoUfaL whenever the text is not a whole number, for
            // example while the box is empty.
            int.TryParse(TemVideoTB.Text, out TempVideoUfaL);
        }

        private void DontUseCH_Checked(object sender, RoutedEventArgs e)
        {
            DontUseVideoUfaL = true;
        }

        private void DontUseCH_Unchecked(object sender, RoutedEventArgs e)
        {
            DontUseVideoUfaL = false;
        }

        private void TolerancePoclbm_TextChanged(object sender, TextChangedEventArgs e)
        {
            TolerL = TolerancePoclbmTB.Text;
        }

        private void FallBackTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            FallBackL = FallBackTB.Text;
        }

        private void TimeFallBackCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores only the selected position, not the item text; -1 when nothing is selected.
            TimeFallBack = TimeFallBackCB.SelectedIndex;
        }
        #endregion

        #region Combobox String

        private void KernelCB_CG_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Items added from code are strings, so ToString returns the text itself. The Replace
            // strips the "System.Windows.Controls.ComboBoxItem:" prefix that ToString adds for a
            // ComboBoxItem. AddedItems is read at index 0, so this expects a selection rather than
            // a cleared one.
            Kernel_Cg_Gl = (e.AddedItems)[0].ToString().Replace("System.Windows.Controls.ComboBoxItem:", "").Trim();
            Kernel_Cg_int = KernelCB_CG.SelectedIndex;
        }
        #endregion

        #region Combobox INT
        private void WorksizeCB_CG_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The defaultST entry becomes -1, meaning no explicit worksize. Any other entry is one
            // of the powers of two from SetCombo, for example "256" giving 256. int.Parse throws
            // on any other text.
            if ((e.AddedItems)[0].ToString().Replace("System.Windows.Controls.ComboBoxItem:", "").Trim() != defaultST)
            {
                Worksize_Cg_Gl = int.Parse((e.AddedItems)[0].ToString().Replace("System.Windows.Controls.ComboBoxItem:", "").Trim());
            }
            else
            {
                Worksize_Cg_Gl = -1;
            }
            Worksize_Cg_int = WorksizeCB_CG.SelectedIndex;
        }
        #endregion

        #region Vector LookUp
        private void VectorCB_CG_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same pattern as the worksize handler, but the prefix and the colon are removed in
            // two steps. The items are 1, 2, 4 and defaultST, which maps to -1.
            if ((e.AddedItems)[0].ToString().Replace("System.Windows.Controls.ComboBoxItem", "").Replace(":", "").Trim() != defaultST)
            {
                Vector_Cg_Gl = int.Parse((e.AddedItems)[0].ToString().Replace("System.Windows.Controls.ComboBoxItem", "").Replace(":", "").Trim());
            }
            else
            {
                Vector_Cg_Gl = -1;
            }
            Vector_Cg_int = VectorCB_CG.SelectedIndex;
        }
        #endregion

        #region Proxy
        /// <summary>
        /// As with the main proxy check box, the cgminer proxy fields can be edited only while this
        /// option is checked.
        /// </summary>
        private void ProxyCH_Cg_Checked(object sender, RoutedEventArgs e)
        {
            Proxy_Cg_Gl = true;
            ProxyIpTextB_Cg.IsEnabled = PortProxyTextB_Cg.IsEnabled = true;
        }

        private void ProxyCH_Cg_Unchecked(object sender, RoutedEventArgs e)
        {
            Proxy_Cg_Gl = false;
            ProxyIpTextB_Cg.IsEnabled = PortProxyTextB_Cg.IsEnabled = false;
        }
        private void ProxyIpTextB_Cg_TextChanged(object sender, TextChangedEventArgs e)
        {
            ProxyIpTextB_Cg_Gl = ProxyIpTextB_Cg.Text;
        }

        private void PortProxyTextB_Cg_TextChanged(object sender, TextChangedEventArgs e)
        {
            PortProxyTextB_Cg_Gl = PortProxyTextB_Cg.Text;
        }
        #endregion

        #region Intens, Queue And threads
        /// <summary>
        /// Records a mouse press on the slider. The release handler then applies the change once,
        /// rather than on every value step while dragging.
        /// </summary>
        private void IntensitySlider_CG_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            IsMouseLBDownIntens = true;
        }

        /// <summary>
        /// To change Intens, you need to do this,cause change Intens reflects performance
        /// </summary>
        private void IntensitySlider_CG_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The change is sent only if the slider was both pressed and moved, and only while
            // MainProc is running. If the miner is not running, both flags stay set, so the next
            // release while it runs applies the stored intensity.
            if (IsMouseLBDownIntens && IsValueChangeIntens)
            {
                if (MainProc != null && !MainProc.HasExited)
                {
                    IsMouseLBDownIntens = false;
                    IsValueChangeIntens = false;
                    ChangeIntens();
                }
            }
        }

        /// <summary>
        /// A DeviceSelectItem of -1 stands for all devices. In that case the device count from
        /// Global.NamesVideo is passed together with the flag true; otherwise the single device
        /// index is passed with false.
        /// </summary>
        private void ChangeIntens()
        {
            if (DeviceSelectItem == -1)
            {
                API_Cgminer_obj.ChangeIntensity(Global.NamesVideo.Count, Intensity_Cg_Gl, true);
                return;
            }
            API_Cgminer_obj.ChangeIntensity(DeviceSelectItem, Intensity_Cg_Gl, false);
        }

        /// <summary>
        /// Every value step updates the stored intensity, cast down to a whole number, and marks it
        /// as changed for the mouse-up handler.
        /// </summary>
        private void IntensitySlider_CG_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Intensity_Cg_Gl = (int)IntensitySlider_CG.Value;
            IsValueChangeIntens = true;
        }

        /// <summary>
        /// Maps an intensity from the 0..13 scale onto the slider as intens/13*20 - 10, truncated
        /// before subtracting. For example, 13 gives 10, 0 gives -10, and 6 gives (int)9.23 - 10 =
        /// -1.
        /// </summary>
        public void ChangeCgminerFromMain(int intens)
        {
            try
            {
                // Setting Value raises IntensitySlider_CG_ValueChanged, which updates
                // Intensity_Cg_Gl before ChangeIntens sends it.
                IntensitySlider_CG.Value = (int)(intens / 13.0 * 20.0) - 10;
            }
            catch (Exception)
            {
            }
            // This runs even if setting the slider failed, in which case the previous intensity is
            // sent again.
            ChangeIntens();
        }

        /// <summary>
        /// Queue and GPU thread values are truncated to whole numbers and only stored here; nothing
        /// is sent to the running miner from these handlers.
        /// </summary>
        private void QueueSlider_CG_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Queue_Cg_Gl = (int)QueueSlider_CG.Value;
            
        }
        private void GPUThreadSlider_CG_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            GPUThread_Cg_Gl = (int)GPUThreadSlider_CG.Value;
        }
             
        #endregion

        #region Temp
        /// <summary>
        /// The temperature limits are kept as raw text, with no number check.
        /// </summary>
        private void TempTarget_CgText_TextChanged(object sender, TextChangedEventArgs e)
        {
            TempTarget_Cg_Gl = TempTarget_CgText.Text;
        }
        private void TempOverHeat_CgText_TextChanged(object sender, TextChangedEventArgs e)
        {
            TempOverHeat_Cg_Gl = TempOverHeat_CgText.Text;
        }
        private void TempCutOff_CgText_TextChanged(object sender, TextChangedEventArgs e)
        {
            TempCutOff_Cg_Gl = TempCutOff_CgText.Text;
        }
        #endregion

        #region Engine 
        private void EngineTB_Cg_TextChanged(object sender, TextChangedEventArgs e)
        {
            Engine_Cg_Gl = EngineTB_Cg.Text;
        }
        #endregion

        #region CheckBox
        #region Advanced
        /// <summary>
        /// Clicking the label text toggles the check box beside it, and that raises the check box's
        /// own Checked/Unchecked handler. The other *TB_MouseLeftButtonDown handlers below work the
        /// same way.
        /// </summary>
        private void ProxyTB__MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ProxyCH_Cg.IsChecked = !ProxyCH_Cg.IsChecked;
        }
        private void FailOverChB_Checked(object sender, RoutedEventArgs e)
        {
            FailOver_Cg_Gl = true;
        }

        private void FailOverChB_Unchecked(object sender, RoutedEventArgs e)
        {
            FailOver_Cg_Gl = false;
        }
        private void NetDelayChB_Checked(object sender, RoutedEventArgs e)
        {
            NetDelay_Cg_Gl = true;
        }

        private void NetDelayChB_Unchecked(object sender, RoutedEventArgs e)
        {
            NetDelay_Cg_Gl = false;
        }

        private void FailOverTB_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FailOverChB.IsChecked = !FailOverChB.IsChecked;
        }

        private void NetDelayTB_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            NetDelayChB.IsChecked = !NetDelayChB.IsChecked;
        }

        private void NoPoolDisableChB_Checked(object sender, RoutedEventArgs e)
        {
            NoPool_Cg_Gl = true;
        }

        private void NoPoolDisableChB_Unchecked(object sender, RoutedEventArgs e)
        {
            NoPool_Cg_Gl = false;
        }
        


        private void NoPoolDisableTB_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            NoPoolDisableChB.IsChecked = !NoPoolDisableChB.IsChecked;
        }

        private void NoRestartGPUChB_Checked(object sender, RoutedEventArgs e)
        {
            NoRestartGPU_Cg_Gl = true;
        }

        private void NoRestartGPUChB_Unchecked(object sender, RoutedEventArgs e)
        {
            NoRestartGPU_Cg_Gl = false;
        }

        private void NoRestartGPUTB_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            NoRestartGPUChB.IsChecked = !NoRestartGPUChB.IsChecked;
        }

        /// <summary>
        /// An empty box re-enables the intensity slider and marks intensity as default. Any text
        /// disables the slider. RefreshTime_Cg_Gl keeps its last value when the box is emptied.
        /// </summary>
        private void RefreshTime_Cg_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (RefreshTime_Cg.Text == "")
            {
                IntensitySlider_CG.IsEnabled = true;
                DefaultIntens = true;
                return;
            }
            DefaultIntens = false;
            IntensitySlider_CG.IsEnabled = false;
            try
            {
                RefreshTime_Cg_Gl = int.Parse(RefreshTime_Cg.Text);
            }
            catch (Exception)
            {
                // Clearing the text raises this handler again, and that call takes the empty-text
                // branch above, which re-enables the slider.
                RefreshTime_Cg_Gl = -1;
                RefreshTime_Cg.Text = "";
            }
        }
        private void ExtraFlags_Cg_TextChanged(object sender, TextChangedEventArgs e)
        {
            ExtraFlags_Cg_Gl = ExtraFlags_Cg.Text;
        }
        #endregion
        #region Default Or Not

        /// <summary>
        /// Saves the current intensity and sets it to the -11 marker, which stands for default
        /// intensity while default settings are on.
        /// </summary>
        private void DefaultSetCH_Cg_Checked(object sender, RoutedEventArgs e)
        {
            TempCgGrid.Visibility = AdvCgminer.Visibility = EngineBlock_Cg.Visibility = Visibility.Hidden;
            DEFAULTSettings_Cg = true;
            SavedIntens = Intensity_Cg_Gl;
            Intensity_Cg_Gl = -11;
        }

        private void DefaultSetCH_Cg_Unchecked(object sender, RoutedEventArgs e)
        {
            TempCgGrid.Visibility = AdvCgminer.Visibility = EngineBlock_Cg.Visibility = Visibility.Visible;
            DEFAULTSettings_Cg = false;
            // The saved intensity is restored only if the marker is still in place. Moving the
            // slider in the meantime overwrites Intensity_Cg_Gl, and that newer value is kept.
            if (Intensity_Cg_Gl == -11)
            {
                Intensity_Cg_Gl = SavedIntens;
            }
        }

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DefaultSetCH_Cg.IsChecked = !DefaultSetCH_Cg.IsChecked;
        }
        #endregion
        
       
        #region Choose Device For Cgminer

        /// <summary>
        /// Adds the raw DeviceCB index (0 being "all devices" for cgminer). The Contains check
        /// stops duplicates when the check box is re-checked by DeviceCB_SelectionChanged.
        /// </summary>
        private void ChooseDeviceCGminer_Checked(object sender, RoutedEventArgs e)
        {
            if (!AllDevCgminer.Contains(DeviceCB.SelectedIndex))
            {
                AllDevCgminer.Add(DeviceCB.SelectedIndex);
            }
        }

        private void ChooseDeviceCGminer_Unchecked(object sender, RoutedEventArgs e)
        {
            AllDevCgminer.Remove(DeviceCB.SelectedIndex);
        }

        #endregion
        #region Auto Work
        /// <summary>
        /// Если Чекбох авто чекнута тогда те майнеры которые затонули
        /// либо закрылись будут автоматически запускаться
        /// </summary>
        public void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The work runs through UpdateGUI. It finds the worker by name in the summary list,
            // marks it for auto-start and raises the summary update. Nothing happens if the worker
            // is not listed.
            UpdateGUI((() => 
                {
                    int number = -1;
                    number = GetNumber();
                    if (number != -1)
                    {                        
                        WorkWithSummaryList.CheckAutoStart(number, true);
                        OnUpdateSummary();
                    }
                }));
        }

        public void CheckCheck()
        {
            // The handler is detached while the box is set from code, so checking it here does not
            // call CheckAutoStart and update the summary a second time. It is reattached
            // afterwards.
            AutoCheck.Checked -= new RoutedEventHandler(CheckBox_Checked);
            AutoCheck.IsChecked = true;
            AutoCheck.Checked += new RoutedEventHandler(CheckBox_Checked);
        }

        public void UncheckCheck()
        {
            // Mirrors CheckCheck: it clears the box without running CheckBox_Unchecked.
            AutoCheck.Unchecked -= new RoutedEventHandler(CheckBox_Unchecked);
            AutoCheck.IsChecked = false;
            AutoCheck.Unchecked += new RoutedEventHandler(CheckBox_Unchecked);
        }

        #region Uncheck
        /// <summary>
        /// Если Чекбох авто неЧекнута тогда те майнеры которые затонули
        /// либо закрылись будут автоматически НЕ запускаться
        /// </summary>
        public void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // The same lookup as CheckBox_Checked, but it clears the auto-start flag.
            UpdateGUI((() =>
                    {
                        int number = -1;
                        number = GetNumber();
                        if (number != -1)
                        {
                            WorkWithSummaryList.CheckAutoStart(number, false);
                            OnUpdateSummary();
                        }
                    }));
        }

        /// <summary>
        /// Returns the index of the first summary entry whose Name equals WorkerName, or -1 if
        /// there is none or the list is empty. The index refers to the list as read at this moment.
        /// </summary>
        private int GetNumber()
        {
            int number = -1;
            List<WorkerInSummary> Temp = WorkWithSummaryList.Read();
            for (int i = 0; i < Temp.Count; i++)
            {
                if (Temp[i].Name == WorkerName)
                { 
                    number = i; break; 
                }
            }
            return number;
        }
        #endregion
        #endregion

        #region ChooseCurProcessor

        private void CheckCPU(bool IsCheck)
        {
            // Sets all twelve processor boxes in one chained assignment. Each box raises its own
            // Checked/Unchecked event as its value changes.
            CH_12.IsChecked = CH_11.IsChecked = CH_10.IsChecked = CH_9.IsChecked = CH_8.IsChecked = CH_7.IsChecked = CH_6.IsChecked = CH_5.IsChecked = CH_4.IsChecked = CH_3.IsChecked = CH_2.IsChecked = CH_1.IsChecked = IsCheck;
        }

        private void DisabledCPU()
        {
            CH_12.IsEnabled = CH_11.IsEnabled = CH_10.IsEnabled = CH_9.IsEnabled = CH_8.IsEnabled = CH_7.IsEnabled = CH_6.IsEnabled = CH_5.IsEnabled = CH_4.IsEnabled = CH_3.IsEnabled = CH_2.IsEnabled = CH_1.IsEnabled = false;
        }
      
        private void AllCPU_CH_Checked(object sender, RoutedEventArgs e)
        {
            CheckCPU(true);
        }

        private void AllCPU_CH_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckCPU(false);
        }
        #region Add watch
        /// <summary>
        /// Builds a bit mask in which bit i is set when box CH_(i+1) is checked and processor i
        /// exists. For example, with 4 processors and CH_1, CH_3 and CH_5 checked, the result is 1
        /// + 4 = 5, because CH_5 fails the ProcessorCount &gt; 4 test. Only the first twelve
        /// processors can be chosen.
        /// </summary>
        private int GetAffinityMask()
        {

            int Count = 0;
            int ProcessorCount = Global.ProcessorCount;
            if (CH_1.IsChecked == true && ProcessorCount > 0)
            {
                Count += (int)Math.Pow(2, 0);
            }
            if (CH_2.IsChecked == true && ProcessorCount > 1)
            {
                Count += (int)Math.Pow(2, 1);
            }
            if (CH_3.IsChecked == true && ProcessorCount > 2)
            {
                Count += (int)Math.Pow(2, 2);
            }
            if (CH_4.IsChecked == true && ProcessorCount > 3)
            {
                Count += (int)Math.Pow(2, 3);
            }
            if (CH_5.IsChecked == true && ProcessorCount > 4)
            {
                Count += (int)Math.Pow(2, 4);
            }
            if (CH_6.IsChecked == true && ProcessorCount > 5)
            {
                Count += (int)Math.Pow(2, 5);
            }
            if (CH_7.IsChecked == true && ProcessorCount > 6)
            {
                Count += (int)Math.Pow(2, 6);
            }
            if (CH_8.IsChecked == true && ProcessorCount > 7)
            {
                Count += (int)Math.Pow(2, 7);
            }
            if (CH_9.IsChecked == true && ProcessorCount > 8)
            {
                Count += (int)Math.Pow(2, 8);
            }
            if (CH_10.IsChecked == true && ProcessorCount > 9)
            {
                Count += (int)Math.Pow(2, 9);
            }
            if (CH_11.IsChecked == true && ProcessorCount > 10)
            {
                Count += (int)Math.Pow(2, 10);
            }
            if (CH_12.IsChecked == true && ProcessorCount > 11)
            {
                Count += (int)Math.Pow(2, 11);
            }
            
            // Clamps the result to the mask that selects every processor, 2^ProcessorCount - 1.
            if(Count>(int)(Math.Pow(2, ProcessorCount)-1))
                Count = (int)(Math.Pow(2, ProcessorCount)-1);
            return Count;
        }

     
        #endregion

        /// <summary>
        /// Does the reverse of GetAffinityMask: it checks the box for each set bit of AffinityMask,
        /// so mask 5 checks CH_1 and CH_3. Boxes are only ever checked here, never cleared.
        /// </summary>
        private void SetProcessCheck()
        {
            int counTemp = AffinityMask;
            // A full mask checks AllCPU_CH instead, and its handler checks all twelve boxes.
            if (counTemp == Math.Pow(2, Global.ProcessorCount) - 1)
            {
                AllCPU_CH.IsChecked = true;
                return;
            }
            if ((counTemp & 1) == 1)
            {
                CH_1.IsChecked = true;
            }
            if ((counTemp & 2) == 2)
            {
                CH_2.IsChecked = true;
            }
            if ((counTemp & 4) == 4)
            {
                CH_3.IsChecked = true;
            }
            if ((counTemp & 8) == 8)
            {
                CH_4.IsChecked = true;
            }
            if ((counTemp & 16) == 16)
            {
                CH_5.IsChecked = true;
            }
            if ((counTemp & 32) == 32)
            {
                CH_6.IsChecked = true;
            }
            if ((counTemp & 64) == 64)
            {
                CH_7.IsChecked = true;
            }
            if ((counTemp & 128) == 128)
            {
                CH_8.IsChecked = true;
            }
            if ((counTemp & 256) == 256)
            {
                CH_9.IsChecked = true;
            }
            if ((counTemp & 512) == 512)
            {
                CH_10.IsChecked = true;
            }
            if ((counTemp & 1024) == 1024)
            {
                CH_11.IsChecked = true;
            }
            if ((counTemp & 2048) == 2048)
            {
                CH_12.IsChecked = true;
            }
        }
        
        #region For ProcessorAffinity

        /// <summary>
        /// Recomputes the mask from the boxes under ForLockAffinityMask, keeps AllCPU_CH in step
        /// with it, and applies it to the running miner.
        /// </summary>
        private void CH_1_Checked(object sender, RoutedEventArgs e)
        {
            int affinityMask = -1;
            lock (ForLockAffinityMask)
            {
                AffinityMask = this.GetAffinityMask();

                // With no box checked and a miner running, every processor is selected instead, so
                // the process is never given an empty mask. If no miner is running, the stored
                // mask stays 0.
                if (AffinityMask == 0)
                {
                    if (MainProc != null && !MainProc.HasExited)
                    {
                        AllCPU_CH.IsChecked = true;
                        AffinityMask = (int)(Math.Pow(2, Global.ProcessorCount) - 1);
                    }

                }

                if (AffinityMask == Math.Pow(2, Global.ProcessorCount) - 1)
                {
                    // AllCPU_CH is changed with its handlers detached. Otherwise those handlers
                    // would run CheckCPU and check or clear every individual box.
                    AllCPU_CH.Checked -= new RoutedEventHandler(AllCPU_CH_Checked);
                    AllCPU_CH.IsChecked = true;
                    AllCPU_CH.Checked += new RoutedEventHandler(AllCPU_CH_Checked);
                }
                else
                {
                    if (AllCPU_CH.IsChecked == true)
                    {
                        AllCPU_CH.Unchecked -= new RoutedEventHandler(AllCPU_CH_Unchecked);
                        AllCPU_CH.IsChecked = false;
                        AllCPU_CH.Unchecked += new RoutedEventHandler(AllCPU_CH_Unchecked);
                    }
                }
                // The mask is copied into a local variable under the lock, so the process is
                // updated outside the lock with the value computed in it.
                affinityMask = AffinityMask;
            }
            if (MainProc != null && !MainProc.HasExited)
            {
                MainProc.ProcessorAffinity = (IntPtr)affinityMask;
            }
        }
        #endregion
        #endregion

        #region EnableCPUMining
        /// <summary>
        /// The CPU thread count box can be used only while CPU mining is enabled.
        /// </summary>
        private void EnableCPUCB_Checked(object sender, RoutedEventArgs e)
        {
            CountThreadCPUMiningCB.IsEnabled = true;
            EnableCPU = true;
        }

        private void EnableCPUCB_Unchecked(object sender, RoutedEventArgs e)
        {
            CountThreadCPUMiningCB.IsEnabled = false;
            EnableCPU = false;
        }
        #endregion

        #region LiteCoin
        /// <summary>
        /// Scrypt mode forces default cgminer settings and locks that check box. Turning scrypt off
        /// unlocks the box but leaves it checked.
        /// </summary>
        private void EnableLiteCoinCB_Checked(object sender, RoutedEventArgs e)
        {
            IsScrypt = true;
            DefaultSetCH_Cg.IsChecked = true;
            DefaultSetCH_Cg.IsEnabled = false;
        }

        private void EnableLiteCoinCB_Unchecked(object sender, RoutedEventArgs e)
        {
            IsScrypt = false;
            DefaultSetCH_Cg.IsEnabled = true;
        }
        #endregion
      
        #region CountThreadCPUMining
        private void CountThreadCPUMiningCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Thread counts start at one, so index 0 means one thread.
            CPUThreadsCount = CountThreadCPUMiningCB.SelectedIndex + 1;
        }
        #endregion
        
        #endregion

        #region SMTP
        private void SendMessageCB_Unchecked(object sender, RoutedEventArgs e)
        {
            SMTPDataGrid.Visibility = Visibility.Hidden;
        }

        private void SendMessageCB_Checked(object sender, RoutedEventArgs e)
        {
            SMTPDataGrid.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Every change of provider resets EmailYetSend. Known providers fill the server and port
        /// from Servers and Ports at the same index and lock both fields. The "New" entry, added
        /// last by SetCombo at index AllEmails.Length, unlocks them for manual entry.
        /// </summary>
        private void AllEmailCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            EmailYetSend = false;
            if (AllEmailCombo.SelectedIndex < AllEmails.Length)
            {
                SMTPServer.IsEnabled = SMTPPort.IsEnabled = false;
                SMTPServer.Text = Servers[AllEmailCombo.SelectedIndex];
                SMTPPort.Text = Ports[AllEmailCombo.SelectedIndex];
            }
            else
            {
                SMTPServer.IsEnabled = SMTPPort.IsEnabled = true;
            }
        }
        #endregion
        #region
        /// <summary>
        /// Returns the position of the first PoolNameGl entry equal to poolName, using a
        /// case-sensitive String.Compare, or -1 if there is none. The index is an sbyte.
        /// </summary>
        public static sbyte FindInMas(string poolName)
        {
            for (sbyte i = 0; i < PoolNameGl.Length; i++)
            {
                if (String.Compare(PoolNameGl[i], poolName) == 0)
                {
                    return i;
                }
            }
            return -1;
        }
        private void SetCombo()
        {
          
            try
            {
                int NumItem, i;
                // Adds 2^0 through 2^10 (1 to 1024) to both worksize lists. Only the cgminer list
                // then gets a defaultST entry at its end.
                for (i = 0; i <= 10; i++)
                {
                    NumItem = (int)Math.Pow(2, i);
                    WorksizeCB.Items.Add(NumItem);
                    WorksizeCB_CG.Items.Add(NumItem);
                }

                WorksizeCB_CG.Items.Add(defaultST);
                foreach (int vectors in new int[] { 1, 2, 4 })
                    VectorCB_CG.Items.Add(vectors);
                VectorCB_CG.Items.Add(defaultST);
                foreach (string kernel in new string[] { "poclbm", "phatk", "diakgcn", "diablo", "scrypt" })
                    KernelCB_CG.Items.Add(kernel);
                foreach (string kernel in new string[] { "phatk", "phatk2", "poclbm" })
                    KernelCB.Items.Add(kernel);
                for (i = 1; i <= 13; i++)
                    AgrCB.Items.Add(i);
                // Index 4 is aggression 5. Selecting it raises AgrCB_SelectionChanged, which sets
                // AggressionL to "5".
                AgrCB.SelectedIndex = 4;
                
                foreach (string Type in PoolNameForCB)
                {
                    PoolNameCB.Items.Add(Type);
                }
                foreach (string st in AllEmails)
                {
                    AllEmailCombo.Items.Add(st);
                }
                // "New" comes after every known provider, so its index equals AllEmails.Length,
                // which is the case AllEmailCombo_SelectionChanged treats as manual entry.
                AllEmailCombo.Items.Add("New");
            }
            catch (Exception)
            {
                // The original exception is replaced by a new one that carries only the method
                // name, so callers see that filling failed but not why.
                throw new Exception("SetCombo");
            }
        }
        #endregion
    }
}
