/*
 * Reads AMD/ATI graphics adapters through the ADL entry points (each one a delegate that may be
 * null), shows their clocks, voltage, fan, power, temperature and load, and writes new values
 * back. The constructor does the setup in order: it starts ADL, lists and matches the adapters
 * into AllVideos, fills the combobox and selects the first entry, then starts a one-second timer.
 * Each timer tick is posted to the UI thread and runs under forlock. It saves the previous
 * readings, polls the card again, redraws the text and moves the sliders whose readings changed.
 * Slider edits only set pending flags, while IsManualChange is true. Apply writes the pending
 * groups, and Default writes the stored defaults straight away.
 */
using ATI.ADL;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace solvoVo
{
    public partial class ControlVideo : UserControl
    {
        #region variables
        /// <summary>
        /// One entry per accepted adapter, appended by GettingAllCharacteristics. SetComboVideos
        /// adds one combobox item per entry in the same order, so a combobox index is also an index
        /// into this list.
        /// </summary>
        List<CharacVideos> AllVideos = new List<CharacVideos>();
        /// <summary>
        /// Adapters whose names matched a preset in Global.NamesVideo. Each entry holds the ADL
        /// adapter index and the preset's OpenCL, architecture and driver strings. It is ordered by
        /// the preset list, not by ADL order.
        /// </summary>
        List<NumbAndNameCl> NumberName = new List<NumbAndNameCl>();
        Timer updateTimerNewsVers;// Таймер новостей
        /// <summary>
        /// Polling period: the timer first fires at once (due time zero) and then every second.
        /// </summary>
        TimeSpan timerUpdateNewsVers = TimeSpan.FromSeconds(1);
        /// <summary>
        /// Shared by adapter enumeration, the periodic refresh, ShowParam and Apply, so a refresh
        /// never runs while another of these is in progress. Monitor locks are re-entrant, so
        /// ShowParam can take this lock again on the same thread.
        /// </summary>
        private object forlock = new object();
        /// <summary>
        /// Guards CurrentCore, CurrentMemory, CurrentVDDC and isSetByHand between the poll in
        /// SetCurrentActivity and the write in ChangeCoreMemVDDC.
        /// </summary>
        private object forLockCurrentData = new object();
        private object LockMainCharacter = new object();
        /// <summary>
        /// Stays -1 until a combobox item is selected; while it is -1, each timer tick returns
        /// without touching AllVideos.
        /// </summary>
        private int VideoIndexGl = -1;
        private object lockOverClock = new object();
        private PrevStep prevStep;
        /// <summary>
        /// Set after clocks are written. The next SetCurrentActivity then keeps the values just
        /// written instead of the polled ones, and clears the flag, so exactly one poll is skipped.
        /// </summary>
        private bool isSetByHand = false;
        private MesWindow mesWind;
        /// <summary>
        /// False while code assigns slider values, so the ValueChanged handlers do not mark a
        /// change as pending. It starts false, so any slider event before OverclockInfo first runs
        /// is ignored.
        /// </summary>
        private bool IsManualChange;
        /// <summary>
        /// Pending-change flags set by the slider handlers and cleared by ApplyBT_Click after each
        /// group is written.
        /// </summary>
        private bool MemCoreVDDCBool = false;
        private bool FanBool = false;
        private bool PowerBool = false;
        #endregion

        /// <summary>
        /// The message delegate is stored as the eventShowMes subscriber, which receives the
        /// success messages from Apply and Default.
        /// </summary>
        public ControlVideo(Global.ShowMesOverclock del)
        {
            try
            {
                InitializeComponent();
                prevStep = new PrevStep();
                eventShowMes += del;
                ChangeLang();
                // Adapters are listed and the timer is started only when both ADL create and
                // refresh succeed. Otherwise the control stays empty and VideoIndexGl stays -1.
                if (MainControlCreate() == 0)
                {
                    GettingAllCharacteristics();
                    SetComboVideos();
                    // Setting SelectedIndex raises ComboBox_SelectionChanged, which sets
                    // VideoIndexGl and fills the panel before the timer starts.
                    SelectFirstVideoAMD();
                    updateTimerNewsVers = new Timer(ShowParamForTimer, null, TimeSpan.Zero, timerUpdateNewsVers);
                }
            }
            catch(Exception) { LogFile.Add("ControlVideo", 1); }
        }
        #region Main
        /// <summary>
        /// Returns 0 only if both the create and the refresh calls return ADL_OK. A null delegate
        /// leaves its code at -1, so it counts as a failure. Each failing call is logged with its
        /// code.
        /// </summary>
        private int MainControlCreate()// We create base for the work of adl and we update all adapters
        {
            try
            {
                int Called_OK = -1;
                int ADL_OK = -1;
                // ADL_Main_Memory_Alloc is handed to ADL as the callback it uses to allocate
                // memory for returned data.
                if (ADL.ADL_Main_Control_Create != null) { Called_OK = ADL.ADL_Main_Control_Create(ADL.ADL_Main_Memory_Alloc, 1); }
                if (Called_OK != ADL.ADL_OK) { LogFile.Add(string.Format("Error {0} ADL_Main_Control_Create", Called_OK)); }
                if (ADL.ADL_Main_Control_Refresh != null) { ADL_OK = ADL.ADL_Main_Control_Refresh(); }
                if (ADL_OK != ADL.ADL_OK) { LogFile.Add(string.Format("Error {0} ADL_Main_Control_Refresh", ADL_OK)); }
                if (Called_OK == ADL.ADL_OK && ADL_OK == ADL.ADL_OK) { return 0; }
                else { return -1; }
            }
            catch (Exception) { LogFile.Add("ControlVideo", 1); return -1; }
        }
        /// <summary>
        /// Picks the first entry with a non-null name. If AllVideos is empty, nothing is selected
        /// and the timer keeps returning early.
        /// </summary>
        private void SelectFirstVideoAMD()//Select video from the combobox
        {
            try
            {
                for (int i = 0; i < AllVideos.Count; i++)
                {
                    if (AllVideos[i].Name != null)
                    {
                        VideoNameCB.SelectedIndex = i;
                        break;
                    }
                }
            }
            catch (Exception) { LogFile.Add("SelectFirstVideoAMD", 1); }
        }
        /// <summary>
        /// Each item gets one more trailing space than the one before, so cards with the same name
        /// still give different strings. For three cards named X the items are "X", "X " and "X  ".
        /// </summary>
        private void SetComboVideos()// Fills the list
        {
            try
            {
                string str = "";
                foreach (CharacVideos charac in AllVideos)
                {
                    VideoNameCB.Items.Add(charac.Name + str);
                    str += " ";
                }
            }
            catch (Exception) { LogFile.Add("SetComboVideos", 1); }
        }
        /// <summary>
        /// Adds one blank CharacVideos for each name in Global.NamesVideo, so the list holds as
        /// many entries as there are preset names.
        /// </summary>
        private void InitAllVideo()
        {
            try
            {
                for (int i = 0; i < Global.NamesVideo.Count; i++)
                {
                    CharacVideos video = new CharacVideos();
                    AllVideos.Add(video);
                }
            }
            catch (Exception) { LogFile.Add("SetComboVideos", 1); }
        }
        /// <summary>
        /// Disposes the polling timer before ADL is torn down, so that no new tick is scheduled
        /// against a destroyed ADL context.
        /// </summary>
        public void Destroy()// If we close the app, we destroy base norm and close control the timer 
        {
            try
            {
                if (updateTimerNewsVers != null) { updateTimerNewsVers.Dispose(); }
                if (ADL.ADL_Main_Control_Destroy != null) { ADL.ADL_Main_Control_Destroy(); }
            }
            catch (Exception) { LogFile.Add("Destroy", 1); }
        }
        /// <summary>
        /// First pass: keeps the first adapter of each run of consecutive entries that share a
        /// driver path. For paths A, A, B, B, A the kept indexes are 0, 2 and 4. After the first
        /// item the count of kept names is always k+1, so the first branch only takes index 0. An
        /// empty driver path list throws at [0] and is logged.
        /// </summary>
        private void CompareGlobalVideoAndAdapter(List<string> namesAdap, List<string> driverPathAdap, List<string> globalVideos)
        {
            try
            {
                List<string> nameAdap = new List<string>();
                List<int> indexNameAdap = new List<int>();
                string clearDriverPath = driverPathAdap[0];
                int k = 0;
                for (int i = 0; i < namesAdap.Count; i++)//We collect video with one driver
                {
                    if (clearDriverPath == driverPathAdap[i] && nameAdap.Count < k + 1)// if prev and next path driver match, for instance xfx,xfx, and, at the same time, we don't add new name to list namesAdap
                    {
                        nameAdap.Add(namesAdap[i]);
                        indexNameAdap.Add(i);
                    }
                    else if (clearDriverPath != driverPathAdap[i])// if prev path driver doesn't match to next path driver, for instance xfx, asus
                    {
                        clearDriverPath = driverPathAdap[i];
                        nameAdap.Add(namesAdap[i]);
                        indexNameAdap.Add(i);
                        k++;
                    }
                }
                // Second pass: each preset name, in preset order, takes the first remaining
                // adapter with exactly that name. Both lists are then shortened at the same
                // position so they stay aligned. One preset entry consumes at most one adapter,
                // and adapters that match no preset are dropped.
                for (int i = 0; i < globalVideos.Count; i++)//We compare name video with the global video(predefine video)
                {
                    for (int j = 0; j < nameAdap.Count; j++)
                    {
                        if (globalVideos[i] == nameAdap[j])//if name adapter match to name of preset video
                        {
                            nameAdap.RemoveAt(j);
                            // indexNameAdap[j] is read before its RemoveAt, so it still points at
                            // the matched adapter. The Global OpenClVersion, ArchitectName and
                            // DriverVersion lists are indexed by i, so they must be at least as
                            // long as globalVideos.
                            NumberName.Add(new NumbAndNameCl(indexNameAdap[j], globalVideos[i], Global.OpenClVersion[i], Global.ArchitectName[i], Global.DriverVersion[i]));
                            indexNameAdap.RemoveAt(j);
                            break;
                        }
                    }
                }
            }
            catch (Exception) { LogFile.Add("CompareGlobalVideoAndAdapter", 1); }
        }

        #endregion
        #region Methods
        /// <summary>
        /// Under forlock it refreshes ADL, reads the adapter count, copies the adapter info array
        /// out of unmanaged memory, and matches the names against the presets. For every matched
        /// AMD/ATI adapter it then appends an entry and fills it. Nothing is added when the count
        /// is 0 or the info call fails.
        /// </summary>
        private void GettingAllCharacteristics()//First we receive all number of adapters, and then information about it
        {
            try
            {
                lock (forlock)
                {
                    int Called_OK = -1;
                    int ADL_OK = -1;
                    int adapterCount = 0;
                    if (ADL.ADL_Main_Control_Refresh != null) { ADL_OK = ADL.ADL_Main_Control_Refresh(); }
                    if (ADL_OK != ADL.ADL_OK) { LogFile.Add(string.Format("Error {0} ADL_Main_Control_Refresh", ADL_OK)); }//обновим все адаптеры
                    if (ADL.ADL_Adapter_NumberOfAdapters_Get != null) { ADL.ADL_Adapter_NumberOfAdapters_Get(ref adapterCount); }// Get the total number of adapters of the system
                    if (0 < adapterCount)
                    {
                        ADLAdapterInfoArray adapterBuffer = new ADLAdapterInfoArray();  // Retrieve adapter information
                        if (ADL.ADL_Adapter_AdapterInfo_Get != null)
                        {
                            IntPtr Buffer = IntPtr.Zero;
                            // The managed struct is marshalled into a CoTaskMem buffer of its own
                            // size, which is passed to ADL. The buffer is read back after a
                            // successful call and freed in finally on every path.
                            int size = Marshal.SizeOf(adapterBuffer);
                            Buffer = Marshal.AllocCoTaskMem(size);
                            try
                            {
                                Marshal.StructureToPtr(adapterBuffer, Buffer, false);
                                if (ADL.ADL_Adapter_AdapterInfo_Get != null)
                                {
                                    Called_OK = ADL.ADL_Adapter_AdapterInfo_Get(Buffer, size);// Store the adapter information buffer
                                    if (Called_OK == ADL.ADL_OK)
                                    {
                                        adapterBuffer = (ADLAdapterInfoArray)Marshal.PtrToStructure(Buffer, adapterBuffer.GetType());
                                        int active = 0;
                                        // Existing entries are cleared, but the new entries are
                                        // appended. k counts from 0, so AllVideos[k] is the entry
                                        // just added only while the list started empty, as it does
                                        // on the constructor's call.
                                        foreach (CharacVideos charac in AllVideos) { charac.ClearAll(); }
                                        List<string> names = new List<string>();
                                        List<string> pathDriver = new List<string>();
                                        for (int i = 0; i < adapterCount; i++)//Collect all adapter information
                                        {
                                            names.Add(adapterBuffer.ADLAdapterInfo[i].AdapterName);
                                            pathDriver.Add(adapterBuffer.ADLAdapterInfo[i].DriverPathExt);
                                        }
                                        CompareGlobalVideoAndAdapter(names, pathDriver, Global.NamesVideo);//Compare the list of adapter loaded into the system with the globalvideos list
                                        int k = -1;//Indicates length
                                        for (int i = 0; i < NumberName.Count; i++)
                                        {
                                            // Only the return code is used; the active value
                                            // itself is ignored. If this delegate is null,
                                            // Called_OK still holds ADL_OK from the info call, so
                                            // the adapter is accepted.
                                            if (ADL.ADL_Adapter_Active_Get != null) { Called_OK = ADL.ADL_Adapter_Active_Get(NumberName[i].Index, ref active); };//Get the state of the adapter
                                            if (Called_OK == ADL.ADL_OK)// We collect only the first video in our information file
                                            {
                                                // Names without "AMD" or "ATI" (case-sensitive) are
                                                // skipped before k is advanced, so they leave no gap
                                                // in AllVideos.
                                                if (!IsATIorAMD(NumberName[i].Name)) { continue; }
                                                k++;
                                                AllVideos.Add(new CharacVideos());
                                                AllVideos[k].IndexAdapter = NumberName[i].Index;
                                                AllVideos[k].Name = NumberName[i].Name;
                                                AllVideos[k].Archit = NumberName[i].Archit;
                                                AllVideos[k].VersionOpenCl = NumberName[i].VersionOpenCl;
                                                AllVideos[k].VersDriver = NumberName[i].VersDriver;
                                            }
                                            else { continue; }// an adapter whose state can't be read gets no entry
                                            // The call order matters: fan info must run before the
                                            // current fan reading because it supplies the flags,
                                            // and SetRanges must run before SetDefaultActiv
                                            // because it supplies the performance level count.
                                            // Power values are read only when SupportPower returns
                                            // exactly 1.
                                            SetMemory(NumberName[i].Index, k);
                                            SetTemperature(NumberName[i].Index, k);
                                            if (SupportPower(NumberName[i].Index, k) == 1)
                                            {
                                                SetPowerControlInfo(NumberName[i].Index, k);
                                                SetPowerDefCur(NumberName[i].Index, k);
                                            }
                                            int FanSpeedFlag = SetFanSpeedInfo(NumberName[i].Index, k);
                                            SetFanSpeedCurrent(NumberName[i].Index, k, FanSpeedFlag);
                                            SetCurrentActivity(NumberName[i].Index, k);
                                            int ng = SetRanges(NumberName[i].Index, k);
                                            SetBIOS(NumberName[i].Index, k);
                                            SetDefaultActiv(NumberName[i].Index, k, ng); 
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                if (IntPtr.Zero != Buffer)
                                {
                                    Marshal.FreeCoTaskMem(Buffer);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) { LogFile.Add("GettingAllCharacteristics", 1); }
        }
        /// <summary>
        /// Queues the action on the UI thread without waiting for it. Exceptions from the action
        /// and from queuing it are both swallowed.
        /// </summary>
        public void UpdateGUI(Action action)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    try { action(); }
                    catch (Exception) { }
                }));
            }
            catch (Exception) { }
        }
        #endregion
        #region GetMethods

        private bool IsATIorAMD(string Name)
        {
            if (Name.Contains("AMD") || Name.Contains("ATI")) { return true; }
            return false;
        }
        /// <summary>
        /// Divides the reported memory size by 1048576 (2^20). For example, 4294967296 gives 4096.
        /// </summary>
        private void SetMemory(int indexAdapt, int indAllVid)//Set the memory we need to create contexts 
        {
            try
            {
                ADLMemoryInfo mi = new ADLMemoryInfo();
                if (ADL.ADL_Adapter_Memoryinfo_Get != null)
                {
                    ADL.ADL_Adapter_Memoryinfo_Get(indexAdapt, ref mi);
                    double resMem = Convert.ToDouble(mi.iMemorySize.ToString());
                    resMem = resMem / 1048576;
                    AllVideos[indAllVid].MemorySize = resMem;
                }
            }
            catch (Exception) { LogFile.Add("SetMemory", 1); }
        }
        /// <summary>
        /// Divides the reading by 1000, so 65500 becomes 65.5. There is no try here, so exceptions
        /// reach the caller's catch.
        /// </summary>
        private void SetTemperature(int indexAdapt, int indAllVid)//Set the temperature we need to safety checking of GPU, when we overclock GPU
        {
            ADLTemperature temperature = new ADLTemperature();
            if (ADL.ADL_Overdrive5_Temperature_Get != null) 
            {
                ADL.ADL_Overdrive5_Temperature_Get(indexAdapt, 0, ref temperature);
                AllVideos[indAllVid].GPUTemp = temperature.iTemperature / 1000d;
            }
        }
        /// <summary>
        /// Returns -1 when the capability delegate is null, and then leaves IsSupportPower
        /// unchanged. Callers treat only 1 as supported.
        /// </summary>
        private int SupportPower(int indexAdapt, int indAllVid)//Set the power we need to change m_power
        {
            int IsSupported = -1;
            if (ADL.ADL_Overdrive5_PowerControl_Caps != null) 
            {
                ADL.ADL_Overdrive5_PowerControl_Caps(indexAdapt, ref IsSupported);
                AllVideos[indAllVid].IsSupportPower = IsSupported == 1 ? true : false; 
            }
            return IsSupported;
        }
        private void SetPowerControlInfo(int indexAdapt, int indAllVid)//Set the info about power
        {
            ADLPowerControlInfo powerControl = new ADLPowerControlInfo();
            if (ADL.ADL_Overdrive5_PowerControlInfo_Get != null)
            {
                ADL.ADL_Overdrive5_PowerControlInfo_Get(indexAdapt, ref powerControl);
                AllVideos[indAllVid].MinPower = powerControl.iMinValue;
                AllVideos[indAllVid].MaxPower = powerControl.iMaxValue;
            }
        }
        private void SetPowerDefCur(int indexAdapt, int indAllVid)//The function set  default and current power
        {
            if (ADL.ADL_Overdrive5_PowerControl_Get != null)
            {
                // Writes the current and default values straight into the entry's fields by ref,
                // current first and default second.
                ADL.ADL_Overdrive5_PowerControl_Get(indexAdapt, ref AllVideos[indAllVid].CurrentPower, ref AllVideos[indAllVid].DefaultPower);
            }
        }
        /// <summary>
        /// Stores the flags and the struct size for the later write in ChangeFanSpeed. When percent
        /// reading is supported, the percent range wins over the RPM range. The returned flags are
        /// passed to SetFanSpeedCurrent.
        /// </summary>
        private int SetFanSpeedInfo(int indexAdapt, int indAllVid)//The function set flags and range of the speed fan
        {
            ADLFanSpeedInfo FanSpeedInfo = new ADLFanSpeedInfo();
            if (ADL.ADL_Overdrive5_FanSpeedInfo_Get != null)
            {
                ADL.ADL_Overdrive5_FanSpeedInfo_Get(indexAdapt, 0, ref FanSpeedInfo);
                AllVideos[indAllVid].FanFlags = FanSpeedInfo.iFlags;
                AllVideos[indAllVid].FanStrSize = FanSpeedInfo.iSize;
                if ((FanSpeedInfo.iFlags & ADLDefines.ADL_DL_FANCTRL_SUPPORTS_PERCENT_READ) == ADLDefines.ADL_DL_FANCTRL_SUPPORTS_PERCENT_READ)
                {
                    AllVideos[indAllVid].MaxFan = FanSpeedInfo.iMaxPercent;
                    AllVideos[indAllVid].MinFan = FanSpeedInfo.iMinPercent;
                }
                else if ((FanSpeedInfo.iFlags & ADLDefines.ADL_DL_FANCTRL_SUPPORTS_RPM_READ) == ADLDefines.ADL_DL_FANCTRL_SUPPORTS_RPM_READ)
                {
                    AllVideos[indAllVid].MaxFan = FanSpeedInfo.iMaxRPM;
                    AllVideos[indAllVid].MinFan = FanSpeedInfo.iMinRPM;
                }
            }
            return FanSpeedInfo.iFlags;
        }
        /// <summary>
        /// Percent readable: CurrentFan holds percent, and FanSpeedRpm is also read if RPM is
        /// readable. Only RPM readable: CurrentFan and FanSpeedRpm both get the RPM value. Neither:
        /// both keep their old values.
        /// </summary>
        private void SetFanSpeedCurrent(int indexAdapt, int indAllVid, int FanSpeedFlag)
        {
            ADLFanSpeedValue ADL_FanSpeedValue = new ADLFanSpeedValue();//The function set current speed fan
            if ((FanSpeedFlag & ADLDefines.ADL_DL_FANCTRL_SUPPORTS_PERCENT_READ) == ADLDefines.ADL_DL_FANCTRL_SUPPORTS_PERCENT_READ)
            {
                ADL_FanSpeedValue.iSpeedType = ADLDefines.ADL_DL_FANCTRL_SPEED_TYPE_PERCENT;
                AllVideos[indAllVid].CurrentFan = FanSpeedGetFunc(ADL_FanSpeedValue, indexAdapt, indAllVid);
                if ((FanSpeedFlag & ADLDefines.ADL_DL_FANCTRL_SUPPORTS_RPM_READ) == ADLDefines.ADL_DL_FANCTRL_SUPPORTS_RPM_READ)
                {
                    ADL_FanSpeedValue.iSpeedType = ADLDefines.ADL_DL_FANCTRL_SPEED_TYPE_RPM;
                    AllVideos[indAllVid].FanSpeedRpm = FanSpeedGetFunc(ADL_FanSpeedValue, indexAdapt, indAllVid);
                }
            }
            else if ((FanSpeedFlag & ADLDefines.ADL_DL_FANCTRL_SUPPORTS_RPM_READ) == ADLDefines.ADL_DL_FANCTRL_SUPPORTS_RPM_READ)
            {
                ADL_FanSpeedValue.iSpeedType =ADLDefines.ADL_DL_FANCTRL_SPEED_TYPE_RPM;
                AllVideos[indAllVid].CurrentFan = AllVideos[indAllVid].FanSpeedRpm = FanSpeedGetFunc(ADL_FanSpeedValue, indexAdapt, indAllVid);
            }
        }
        /// <summary>
        /// Returns 0 when the delegate is missing. The ADL return code is not checked.
        /// </summary>
        private int FanSpeedGetFunc(ADLFanSpeedValue ADL_FanSpeedValue, int indexAdapt, int indAllVid)
        {
            if (ADL.ADL_Overdrive5_FanSpeed_Get != null)
            {
                ADL.ADL_Overdrive5_FanSpeed_Get(indexAdapt, 0, ref ADL_FanSpeedValue);
                return ADL_FanSpeedValue.iFanSpeed;
            }
            else return 0;
        }
        /// <summary>
        /// Divides clocks by 100 and voltage by 1000, the same scale SetRanges uses for the slider
        /// ranges. For example, 105000 gives 1050 and 1150 gives 1.15. The clock division is
        /// integer, so 105050 also gives 1050.
        /// </summary>
        private void SetCurrentActivity(int indexAdapt, int indAllVid)//This function set the current clocks of core and mem, current vddc and current percent load
        {
            ADLPMActivity activity = new ADLPMActivity();
            if (ADL.ADL_Overdrive5_CurrentActivity_Get != null)
            {
                ADL.ADL_Overdrive5_CurrentActivity_Get(indexAdapt, ref activity);
                lock (forLockCurrentData)
                {
                    // Right after a manual write, this skips overwriting the three current values
                    // once and clears the flag. GPU load is still updated on that poll.
                    if (!isSetByHand)
                    {
                        AllVideos[indAllVid].CurrentCore = activity.iEngineClock / 100;
                        AllVideos[indAllVid].CurrentMemory = activity.iMemoryClock / 100;
                        AllVideos[indAllVid].CurrentVDDC = (double)activity.iVddc / 1000;
                    }
                    else { isSetByHand = false; }
                    AllVideos[indAllVid].GPULoad = activity.iActivityPercent;
                }
            }
        }
        /// <summary>
        /// Returns the number of performance levels, or 0 when the delegate is missing;
        /// SetDefaultActiv uses it to size its query.
        /// </summary>
        private int SetRanges(int indexAdapt, int indAllVid)// This function receive min and max value of the clocks and 
        {
            int numberOfLevels = 0;
            ADLODParameters overdriveCaption = new ADLODParameters();
            if (ADL.ADL_Overdrive5_ODParameters_Get != null)
            {
                ADL.ADL_Overdrive5_ODParameters_Get(indexAdapt, ref overdriveCaption);
                AllVideos[indAllVid].iNumberOfPerformanceLevels = overdriveCaption.iNumberOfPerformanceLevels;// For downloading default VDDC,IDA, MemoryClock
                //This values change by increase of 100.
                AllVideos[indAllVid].MinCore = overdriveCaption.sEngineClock.iMin / 100;// (in Mhz) per 100
                AllVideos[indAllVid].MaxCore = overdriveCaption.sEngineClock.iMax / 100;// (in Mhz) per 100
                AllVideos[indAllVid].MinMemory = overdriveCaption.sMemoryClock.iMin / 100;// (in Mhz) per 100
                AllVideos[indAllVid].MaxMemory = overdriveCaption.sMemoryClock.iMax / 100;// (in Mhz) per 100
                AllVideos[indAllVid].MinVDDC = (double)overdriveCaption.sVddc.iMin / 1000;
                AllVideos[indAllVid].MaxVDDC = (double)overdriveCaption.sVddc.iMax / 1000;
                numberOfLevels = overdriveCaption.iNumberOfPerformanceLevels;
            }
            return numberOfLevels;
        }
        private void SetBIOS(int indexAdapt, int indAllVid)
        {
            ADLBiosInfo biosInfo = new ADLBiosInfo();
            if (ADL.ADL_Adapter_VideoBiosInfo_Get != null)
            {
                ADL.ADL_Adapter_VideoBiosInfo_Get(indexAdapt, ref biosInfo);
                AllVideos[indAllVid].BIOS = biosInfo.strPartNumber;
            }
        }
        /// <summary>
        /// The struct size is 20 plus 12 per level beyond the first, so 3 levels give 44. The top
        /// level (numberOfLevels - 1) is stored raw, without the /100 scaling. The call passes 1
        /// where ChangeCoreMemVDDC passes 0, and the results are kept as defaults. With zero levels
        /// the index is -1, and the exception reaches the caller's catch.
        /// </summary>
        private void SetDefaultActiv(int indexAdapt, int indAllVid, int numberOfLevels)
        {
            ADLODPerformanceLevels ADLPerformanceLevels = new ADLODPerformanceLevels();
            ADLPerformanceLevels.iSize = 20 + 12 * (numberOfLevels - 1);
            if (ADL.ADL_Overdrive5_ODPerformanceLevels_Get != null)
            {
                ADL.ADL_Overdrive5_ODPerformanceLevels_Get(indexAdapt, 1, ref ADLPerformanceLevels);// Receive all information about the performance level about the device
                AllVideos[indAllVid].DefaultCore = ADLPerformanceLevels.Array[numberOfLevels - 1].iEngineClock;
                AllVideos[indAllVid].DefaultMem = ADLPerformanceLevels.Array[numberOfLevels - 1].iMemoryClock;
                AllVideos[indAllVid].DefaultVDDC = ADLPerformanceLevels.Array[numberOfLevels - 1].iVddc;
            }
        }
        /// <summary>
        /// Shows a modal message window with the given title, text and sizes; errors are logged.
        /// </summary>
        private void ShowMessageWind(string Title, string Mes, params int[] sizes)
        {
            try
            {
                mesWind = new MesWindow(Title, Mes, sizes);
                mesWind.ShowDialog();
            }
            catch (Exception) { LogFile.Add("ShowErrorWindowWithText", 1); }
        }
        #endregion
        #region UpdateGlobal
        /// <summary>
        /// Runs on a thread-pool thread, so all work that touches controls is posted to the UI
        /// thread. If the UI thread is busy, ticks queue up. The four steps must stay in this
        /// order: the snapshot is taken before the poll so ComparePrevAndNext can see what changed.
        /// </summary>
        private void ShowParamForTimer(object state)//Method is updating all param for timer
        {
            try
            {
                if (VideoIndexGl == -1) { return; }// no AMD card is selected
                UpdateGUI(() =>
                {
                    lock (forlock)
                    {
                        SetPrevData(VideoIndexGl);//We save prev status for compare
                        SetMainCharact(VideoIndexGl);//Collect all actual data
                        MainVideoDynamic(VideoIndexGl);//Initialize dynamic param of video by index
                        ComparePrevAndNext(VideoIndexGl);//Compare prev and next step for setting slider
                    }
                });
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Uses VideoIndexGl rather than ind; its only caller passes the same value.
        /// </summary>
        private void SetPrevData(int ind)//Save actual data about previous step
        {
            prevStep.CurrentCore = AllVideos[VideoIndexGl].CurrentCore;
            prevStep.CurrentFan = AllVideos[VideoIndexGl].CurrentFan;
            prevStep.CurrentMemory = AllVideos[VideoIndexGl].CurrentMemory;
            prevStep.CurrentVDDC = AllVideos[VideoIndexGl].CurrentVDDC;
            prevStep.CurrentPower = AllVideos[VideoIndexGl].CurrentPower;
        }
        /// <summary>
        /// Re-polls only the values that change over time. Power is read only when supported, and
        /// the fan flags stored at enumeration are reused.
        /// </summary>
        private void SetMainCharact(int VideoIndex)//Set timer params: Temperature, current power, current fan, current freq
        {
            lock (LockMainCharacter)
            {
                int videoInd = this.AllVideos[VideoIndex].IndexAdapter;
                SetTemperature(videoInd, VideoIndex);// Temperature shows GPU Temperature
                if (this.AllVideos[VideoIndex].IsSupportPower) { SetPowerDefCur(videoInd, VideoIndex); }
                SetFanSpeedCurrent(videoInd, VideoIndex, this.AllVideos[VideoIndex].FanFlags);
                SetCurrentActivity(videoInd, VideoIndex);//Videos speed
            }
        }
        /// <summary>
        /// A slider moves only when the polled value differs from the previous tick. A slider the
        /// user has moved but not applied stays put until the card reports a change. IsManualChange
        /// is off during this, so these moves do not enable Apply.
        /// </summary>
        private void ComparePrevAndNext(int ind)//Comparing prev and next value for setting silder when you produce manual overclock 
        {
            IsManualChange = false;
            if (prevStep.CurrentCore != AllVideos[ind].CurrentCore)
            {
                CoreSlider.Value = AllVideos[ind].CurrentCore;
            }
            if(prevStep.CurrentMemory != AllVideos[ind].CurrentMemory)
            {
                MemorySlider.Value = AllVideos[ind].CurrentMemory;
            }
            if(prevStep.CurrentVDDC != AllVideos[ind].CurrentVDDC)
            {
                VDDCSlider.Value = AllVideos[ind].CurrentVDDC;
            }
            if(prevStep.CurrentFan != AllVideos[ind].CurrentFan)
            {
                FanSlider.Value = AllVideos[ind].CurrentFan;
            }
            if(prevStep.CurrentPower != AllVideos[ind].CurrentPower)
            {
                PowerSlider.Value = AllVideos[ind].CurrentPower;
            }
            IsManualChange = true;
        }
        #endregion

        /// <summary>
        /// Disables Apply on every switch of card. The panel is redrawn for the new index, and
        /// later ticks follow that index.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ApplyBT.IsEnabled = false;
                this.VideoIndexGl = VideoNameCB.SelectedIndex;
                ShowParam(VideoIndexGl);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Fills the dynamic text, then the static text, then the slider ranges, all under forlock
        /// so a timer tick cannot run between them.
        /// </summary>
        private void ShowParam(int index)
        {
            lock (forlock)
            {
                MainVideoDynamic(index);
                MainVideoStatic(index);
                OverclockInfo(index);
            }
        }
        private void MainVideoDynamic(int numb)
        {
            GPULoadTB.Text = AllVideos[numb].GPULoad.ToString();
            TempCelTB.Text = AllVideos[numb].GPUTemp.ToString("0.0").Replace(",", ".");
            // Converts Celsius to Fahrenheit, so 65.5 gives 149.9. Replacing "," with "." keeps a
            // dot decimal separator in cultures that use a comma.
            TempFarTB.Text = ((AllVideos[numb].GPUTemp * 9d / 5d) + 32d).ToString("0.0").Replace(",", ".");
            string endStr = "";
            // Bit 1 gives the percent text and bit 4 the RPM text. With both set the text reads
            // like "40 % / 1500 RPM", and with neither it is empty.
            if ((AllVideos[numb].FanFlags & 1) == 1)
            {
                endStr += AllVideos[numb].CurrentFan + " %";
                if ((AllVideos[numb].FanFlags & 4) == 4) { endStr += " / " + AllVideos[numb].FanSpeedRpm + " RPM"; }
            }
            else if ((AllVideos[numb].FanFlags & 4) == 4)
            {
                endStr += AllVideos[numb].FanSpeedRpm + " RPM";
            }
            FanTB.Text = endStr;
        }
        private void MainVideoStatic(int numb)
        {
            MemTB.Text = AllVideos[numb].MemorySize.ToString();
            BIOSTB.Text = AllVideos[numb].BIOS;
            ArchitTB.Text = AllVideos[numb].Archit;
            OpenCLTB.Text = AllVideos[numb].VersionOpenCl;
            DriverTB.Text = AllVideos[numb].VersDriver;
        }
        /// <summary>
        /// Minimum and Maximum are set before Value in each slider, because WPF clamps Value to the
        /// current range. IsManualChange is off for the whole block, so none of these assignments
        /// marks a pending change.
        /// </summary>
        private void OverclockInfo(int numb)
        {
            lock(lockOverClock)
            {
                IsManualChange = false;
                MinCoreTB.Text = AllVideos[numb].MinCore.ToString();
                MaxCoreTB.Text = AllVideos[numb].MaxCore.ToString();
                MinMemoryTB.Text = AllVideos[numb].MinMemory.ToString();
                MaxMemoryTB.Text = AllVideos[numb].MaxMemory.ToString();
                MinVDDCTB.Text = AllVideos[numb].MinVDDC.ToString("0.000").Replace(",", ".");
                MaxVDDCTB.Text = AllVideos[numb].MaxVDDC.ToString("0.000").Replace(",", ".");
                CoreSlider.Minimum = AllVideos[numb].MinCore;
                CoreSlider.Maximum = AllVideos[numb].MaxCore;
                CoreSlider.Value = AllVideos[numb].CurrentCore;
                MemorySlider.Minimum = AllVideos[numb].MinMemory;
                MemorySlider.Maximum = AllVideos[numb].MaxMemory;
                MemorySlider.Value = AllVideos[numb].CurrentMemory;
                VDDCSlider.Minimum = AllVideos[numb].MinVDDC;
                VDDCSlider.Maximum = AllVideos[numb].MaxVDDC;
                VDDCSlider.Value = AllVideos[numb].CurrentVDDC;
                FanSlider.Minimum = AllVideos[numb].MinFan;
                FanSlider.Maximum = AllVideos[numb].MaxFan;
                FanSlider.Value = AllVideos[numb].CurrentFan;
                MinFanTB.Text = AllVideos[numb].MinFan.ToString();
                MaxFanTB.Text = AllVideos[numb].MaxFan.ToString();
                if ((AllVideos[numb].FanFlags & 1) == 1)
                {
                    ShowFanControl();
                    FanUnitLB.Text = "%";
                }
                else if ((AllVideos[numb].FanFlags & 4) == 4)
                {
                    ShowFanControl();
                    FanUnitLB.Text = "RPM";
                }
                else
                {
                    FanScLB.Visibility=FanScTB.Visibility = FanTB.Visibility = FanLB.Visibility = FanUnitLB.Visibility = MaxFanTB.Visibility = MinFanTB.Visibility = FanSlider.Visibility = Visibility.Hidden;
                }
                if((AllVideos[numb].FanFlags & 2) != 2 && (AllVideos[numb].FanFlags & 8) != 8) {//Fan control is offered only for videos which support writing the fan speed in percent or in RPM
                    ManualFanCh.Visibility = Visibility.Hidden;
                }
                else { ManualFanCh.Visibility = Visibility.Visible; }
                // The power controls are shown and given a range only for adapters that report
                // power control support.
                if (AllVideos[numb].IsSupportPower)
                {
                    PowerLB.Visibility = MinPowerTB.Visibility = MaxPowerTB.Visibility = PowerSlider.Visibility = PowerTB.Visibility= Visibility.Visible;
                    PowerSlider.Minimum = AllVideos[numb].MinPower;
                    PowerSlider.Maximum = AllVideos[numb].MaxPower;
                    PowerSlider.Value = AllVideos[numb].CurrentPower;
                    MinPowerTB.Text = AllVideos[numb].MinPower.ToString();
                    MaxPowerTB.Text = AllVideos[numb].MaxPower.ToString();
                }
                else
                {
                    PowerLB.Visibility=MinPowerTB.Visibility = MaxPowerTB.Visibility = PowerSlider.Visibility = PowerTB.Visibility= Visibility.Hidden;
                }
                IsManualChange = true;
            }
        }
        private void ShowFanControl()
        {
            FanScLB.Visibility=FanScTB.Visibility = FanTB.Visibility = FanLB.Visibility = FanUnitLB.Visibility = MaxFanTB.Visibility = MinFanTB.Visibility = FanSlider.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Writes only the groups marked as pending and clears each flag after its write. If a
        /// write throws, the later steps and flag resets are skipped and the catch swallows the
        /// exception. The same phrase is sent as both title and text to the eventShowMes
        /// subscriber.
        /// </summary>
        private void ApplyBT_Click(object sender, RoutedEventArgs e)
        {
            lock (forlock)
            {
                try
                {
                    if (MemCoreVDDCBool)
                    {
                        ChangeCoreMemVDDC();
                        this.MemCoreVDDCBool = false;
                    }
                    if (FanBool)
                    {
                        ChangeFanSpeed();
                        this.FanBool = false;
                    }
                    if (PowerBool)
                    {
                        ChangePower();
                        this.PowerBool = false;
                    }
                    this.ApplyBT.IsEnabled = false;
                    int[] sizes = { 250, 150 };
                    eventShowMes(Global.AllPhrases["Param_Success_Overclock_Tab_Text"].ToString(), Global.AllPhrases["Param_Success_Overclock_Tab_Text"].ToString(), sizes);
                }
                catch (Exception) { }
            }
        }
        /// <summary>
        /// Ignores programmatic changes. The null check covers events that arrive before ApplyBT is
        /// set.
        /// </summary>
        private void CoreSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (IsManualChange)
            {
                lock (lockOverClock)
                {
                    this.MemCoreVDDCBool = true;
                    if (ApplyBT != null) { ApplyBT.IsEnabled = true; }
                }
            }
        }
        private void FanSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (IsManualChange)
            {
                lock (lockOverClock)
                {
                    this.FanBool = true;
                    if (ApplyBT != null) { ApplyBT.IsEnabled = true; }
                }
            }
        }
        private void PowerSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (IsManualChange)
            {
                lock (lockOverClock)
                {
                    this.PowerBool = true;
                    if (ApplyBT != null) { ApplyBT.IsEnabled = true; }
                }
            }
        }
        /// <summary>
        /// Two modes. With no arguments it uses the slider values scaled back by 100 and 1000. With
        /// three arguments it uses those raw values, as DefaultBT_Click passes the stored defaults.
        /// The current levels are read first and copied into a new 9-level array.
        /// </summary>
        private void ChangeCoreMemVDDC(params int[] CoreMemVDDCArray)//Setting new value with help of the function ADL_Overdrive5_ODPerformanceLevels_Set
        {
            ADLODPerformanceLevels ODPerformLevQuerCurr = new ADLODPerformanceLevels();
            int videoIndex = VideoIndexGl;
            ODPerformLevQuerCurr.iSize = 20 + 12 * (AllVideos[videoIndex].iNumberOfPerformanceLevels - 1);
            if (ADL.ADL_Overdrive5_ODPerformanceLevels_Get != null)
            {
                ADL.ADL_Overdrive5_ODPerformanceLevels_Get(AllVideos[videoIndex].IndexAdapter, 0, ref ODPerformLevQuerCurr);// We produce to array 0,9 and find iEngineClock == 0 and iMemoryClock == 0, and break
            }
            ADLODPerformanceLevels ChangeOverclock = new ADLODPerformanceLevels();
            if (ADL.ADL_Overdrive5_ODPerformanceLevels_Set != null)
            {
                ChangeOverclock.iSize = ODPerformLevQuerCurr.iSize;
                ChangeOverclock.iReserved = 0;//for new version ADL isReserved=1920
                ChangeOverclock.Array = new ADLODPerformanceLevel[9];
                int freqCore = (int)(CoreSlider.Value * 100);
                int freqMem = (int)(MemorySlider.Value * 100);
                int volt = (int)(VDDCSlider.Value * 1000);
                int numberLevel = 0;
                // The copy stops at the first level with a zero clock or voltage. In slider mode,
                // any level above the new value is capped to it. For engine levels 30000, 50000,
                // 90000 and a slider at 400 (40000), the result is 30000, 40000, 40000.
                for (; numberLevel < ODPerformLevQuerCurr.Array.Length; numberLevel++)
                {
                    if (ODPerformLevQuerCurr.Array[numberLevel].iEngineClock == 0 || ODPerformLevQuerCurr.Array[numberLevel].iMemoryClock == 0 || ODPerformLevQuerCurr.Array[numberLevel].iVddc == 0) { break; }
                    if (ODPerformLevQuerCurr.Array[numberLevel].iEngineClock > freqCore && CoreMemVDDCArray.Length==0)
                    {
                        ChangeOverclock.Array[numberLevel].iEngineClock = freqCore;
                    }
                    else { ChangeOverclock.Array[numberLevel].iEngineClock = ODPerformLevQuerCurr.Array[numberLevel].iEngineClock; }
                    if (ODPerformLevQuerCurr.Array[numberLevel].iMemoryClock > freqMem && CoreMemVDDCArray.Length == 0)
                    {
                        ChangeOverclock.Array[numberLevel].iMemoryClock = freqMem;
                    }
                    else { ChangeOverclock.Array[numberLevel].iMemoryClock = ODPerformLevQuerCurr.Array[numberLevel].iMemoryClock; }
                    if (ODPerformLevQuerCurr.Array[numberLevel].iVddc > volt && CoreMemVDDCArray.Length == 0)
                    {
                        ChangeOverclock.Array[numberLevel].iVddc = volt;
                    }
                    else { ChangeOverclock.Array[numberLevel].iVddc = ODPerformLevQuerCurr.Array[numberLevel].iVddc; }
                }
                // The top copied level is then set to the target, and the matching current values
                // and isSetByHand are updated under the lock, so the next poll keeps them. If no
                // level was copied, numberLevel - 1 is -1 and the exception ends the method before
                // the Set call.
                lock (forLockCurrentData)
                {
                    if (CoreMemVDDCArray.Length == 0)
                    {
                        // The assignment stores freqCore into the level and also yields it for the
                        // division. A slider at 812.7 gives 81270 and a current value of 812.
                        AllVideos[videoIndex].CurrentCore = (ChangeOverclock.Array[numberLevel - 1].iEngineClock = freqCore) / 100;
                        AllVideos[videoIndex].CurrentMemory = (ChangeOverclock.Array[numberLevel - 1].iMemoryClock = freqMem) / 100;
                        AllVideos[videoIndex].CurrentVDDC = (ChangeOverclock.Array[numberLevel - 1].iVddc = volt) / 1000d;
                    }
                    else if (CoreMemVDDCArray.Length == 3)
                    {
                        AllVideos[videoIndex].CurrentCore = (ChangeOverclock.Array[numberLevel - 1].iEngineClock = CoreMemVDDCArray[0]) / 100;
                        AllVideos[videoIndex].CurrentMemory = (ChangeOverclock.Array[numberLevel - 1].iMemoryClock = CoreMemVDDCArray[1]) / 100;
                        AllVideos[videoIndex].CurrentVDDC = (ChangeOverclock.Array[numberLevel - 1].iVddc = CoreMemVDDCArray[2]) / 1000d;
                    }
                    isSetByHand = true;
                }
                ADL.ADL_Overdrive5_ODPerformanceLevels_Set(AllVideos[videoIndex].IndexAdapter, ref ChangeOverclock);
            }
        } 
        /// <summary>
        /// Reuses the flags and struct size read at enumeration. Percent is preferred when both
        /// speed types are readable. The slider value is truncated to an int.
        /// </summary>
        private void ChangeFanSpeed()
        {
            ADLFanSpeedValue FanSpeedValue = new ADLFanSpeedValue();
            int videoIndex = VideoIndexGl;
            FanSpeedValue.iFlags = AllVideos[videoIndex].FanFlags;
            FanSpeedValue.iSize = AllVideos[videoIndex].FanStrSize;
            if ((AllVideos[videoIndex].FanFlags & ADLDefines.ADL_DL_FANCTRL_SUPPORTS_PERCENT_READ) == ADLDefines.ADL_DL_FANCTRL_SUPPORTS_PERCENT_READ)
            {
                FanSpeedValue.iSpeedType = ADLDefines.ADL_DL_FANCTRL_SPEED_TYPE_PERCENT;
            }
            else if ((AllVideos[videoIndex].FanFlags & ADLDefines.ADL_DL_FANCTRL_SUPPORTS_RPM_READ) == ADLDefines.ADL_DL_FANCTRL_SUPPORTS_RPM_READ)
            {
                FanSpeedValue.iSpeedType = ADLDefines.ADL_DL_FANCTRL_SPEED_TYPE_RPM;
            }
            FanSpeedValue.iFanSpeed = (int)FanSlider.Value;
            if (ADL.ADL_Overdrive5_FanSpeed_Set != null)
            {
                ADL.ADL_Overdrive5_FanSpeed_Set(AllVideos[videoIndex].IndexAdapter, 0, ref FanSpeedValue);
            }
        }
        /// <summary>
        /// Writes the slider value truncated to an int.
        /// </summary>
        private void ChangePower()
        {
            int power = (int)PowerSlider.Value;
            if (ADL.ADL_Overdrive5_PowerControl_Set != null) { ADL.ADL_Overdrive5_PowerControl_Set(AllVideos[VideoIndexGl].IndexAdapter, power); }
        }
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            FanSlider.IsEnabled = FanScTB.IsEnabled = true;
        }
        /// <summary>
        /// Unchecking disables the fan slider and resets the fan to default in ADL at once, without
        /// waiting for Apply.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            FanSlider.IsEnabled=FanScTB.IsEnabled = false;
            SetFanToDefault();
        }
        private void SetFanToDefault()//Set speed to default value
        {
            if (ADL.ADL_Overdrive5_FanSpeedToDefault_Set != null) { ADL.ADL_Overdrive5_FanSpeedToDefault_Set(AllVideos[VideoIndexGl].IndexAdapter, 0); }
        }
        /// <summary>
        /// Writes the stored raw defaults at once, without waiting for Apply. SetFanToDefault is
        /// called directly, which also covers the case where the box was already unchecked and no
        /// Unchecked event fires.
        /// </summary>
        private void DefaultBT_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int numb = VideoIndexGl;
                ChangeCoreMemVDDC(AllVideos[numb].DefaultCore, AllVideos[numb].DefaultMem, AllVideos[numb].DefaultVDDC);
                this.ManualFanCh.IsChecked = false;
                SetFanToDefault();
                SetDefaultPower();
                int[] sizes = { 250, 150 };
                eventShowMes(Global.AllPhrases["Param_Success_Overclock_Tab_Text"].ToString(), Global.AllPhrases["Param_Success_Overclock_Tab_Text"].ToString(), sizes);
            }
            catch (Exception) { } 
        }
        /// <summary>
        /// Does not check IsSupportPower. For adapters without power control, DefaultPower was
        /// never filled by SetPowerDefCur.
        /// </summary>
        private void SetDefaultPower()
        {
            if (ADL.ADL_Overdrive5_PowerControl_Set != null) { ADL.ADL_Overdrive5_PowerControl_Set(AllVideos[VideoIndexGl].IndexAdapter, AllVideos[VideoIndexGl].DefaultPower); }
        }
        #region Lang
        /// <summary>
        /// Sets each label from Global.AllPhrases. A missing key throws, so the catch leaves that
        /// label and every later one unchanged.
        /// </summary>
        public void ChangeLang()
        {
            try
            {
                VideoCardLB.Text = Global.AllPhrases["Video_Overclock_Tab_Text"].ToString();
                GPULoadLB.Text = Global.AllPhrases["GPU_Load_Overclock_Tab_Text"].ToString();
                TempLB.Text = Global.AllPhrases["GPU_Temp_Overclock_Tab_Text"].ToString();
                FanLB.Text = Global.AllPhrases["Fan_Speed_Overclock_Tab_Text"].ToString();
                MemLB.Text = Global.AllPhrases["Mem_Size_Overclock_Tab_Text"].ToString();
                ManualFanTB.Text = Global.AllPhrases["Fan_Control_Overclock_Tab_Text"].ToString();
                FanScLB.Text = Global.AllPhrases["Fan_Overclock_Tab_Text"].ToString();
                DefaultBT.Content = Global.AllPhrases["Default_Overclock_Tab_Text"].ToString();
                ApplyBT.Content = Global.AllPhrases["Apply_Overclock_Tab_Text"].ToString();
                DriverLB.Text = Global.AllPhrases["Driver_Overclock_Tab_Text"].ToString();
                CoreLB.Text = Global.AllPhrases["Core_Overclock_Tab_Text"].ToString();
                MemoryLB.Text = Global.AllPhrases["Memory_Overclock_Tab_Text"].ToString();
                UnitCore.Text = UnitMemory.Text = Global.AllPhrases["MHz_Overclock_Tab_Text"].ToString();
                UnitVolt.Text = Global.AllPhrases["V_Overclock_Tab_Text"].ToString();
            }
            catch (Exception) { }
        }
        #endregion
        #region Event

        /// <summary>
        /// Raised by ApplyBT_Click and DefaultBT_Click. With no subscriber, raising it throws, and
        /// those handlers' catches swallow the exception.
        /// </summary>
        private event Global.ShowMesOverclock eventShowMes;
        #endregion
    }
}
