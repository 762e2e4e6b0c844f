/*
 * Builds the miner settings panel in code and holds static pool tables that are shared across all
 * instances. InitializeComponent creates each control, adds it to a vertical stack inside a scroll
 * viewer, and wires its events. The fields are null until InitializeComponent runs. The pool name,
 * address and length arrays sit side by side, so changing one array means checking the positions
 * in the others.
 */
using System.Collections.Generic;
using System.Windows;
using System.Web;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Linq.Expressions;
using System.Web.Script.Serialization;


namespace solvoVo
{
    public partial class MinerSettings : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Fourteen names. "Custom..." sits at index 12, so TripleMining is at 13 here but at 12 in
        /// AdrPart1.
        /// </summary>
        public static string[] PoolNameGl = {"MELTEVO", "BitClockers", "BTC Guild", "BTC Mine", "EclipseMC", "Deepbit",
                                          "OzCoin", "Slush", "Mt.Red", "ABCPool", "Mkalinin", "Itzod", "Custom...", "TripleMining"};

        /// <summary>
        /// The same names without "Custom...", ordered for the combo box, so its indexes do not
        /// match PoolNameGl.
        /// </summary>
        public static string[] PoolNameForCB = {"MELTEVO", "ABCPool", "BitClockers", "BTC Guild", "BTC Mine", "Deepbit",
                                          "EclipseMC", "Itzod", "Mkalinin", "Mt.Red", "OzCoin", "Slush", "TripleMining"};

        /// <summary>
        /// Thirteen partial addresses. Positions 0–11 line up with PoolNameGl 0–11. Several entries
        /// end in "=" or "/", so text must be appended before they form a full request.
        /// </summary>
        public static readonly string[] AdrPart1 = {"https://meltevo.com/api/", "http://bitclockers.com/api/", "https://www.btcguild.com/api.php?api_key=",
                                             "http://btcmine.com/api/", "https://eclipsemc.com/api.php?key=", "http://deepbit.net/api/",
                                             "http://ozco.in/api.php?api_key=", "https://mining.bitcoin.cz/accounts/profile/json/",
                                             "https://mtred.com/api/user/key/", "http://www.abcpool.co/api.php?api_key=",
                                             "http://pool.mkalinin.ru/api.php",
                                             "https://pool.itzod.ru/apiex.php?act=",
                                             "http://api.triplemining.com/json/"};

        /// <summary>
        /// Fourteen bytes, one for each PoolNameGl position, so each value is capped at 255.
        /// </summary>
        public static readonly byte[] LengthKey = {32,32,32,40,30,35,45,38,32,64,64,1,32,32};

        /// <summary>
        /// A static list, so every MinerSettings instance sees and edits the same entries.
        /// </summary>
        public static List<PoolAdrWork> AllPoolList = new List<PoolAdrWork>();

        /// <summary>
        /// Read once when the type initializes. Later changes to Global.PortForAPI_Cg do not reach
        /// this copy.
        /// </summary>
        private static int portStatic = Global.PortForAPI_Cg;

        public class PoolAdrWork
        {
            public string Pool;
            public string Adr;

            /// <summary>
            /// The constructors chain down to the two-argument one, so missing values become empty
            /// strings, not null.
            /// </summary>
            public PoolAdrWork():this(""){}
            public PoolAdrWork(string pool):this(pool, ""){}
            public PoolAdrWork(string pool, string adr)
            {
                Pool = pool;
                Adr = adr;
            }

        }
        /// <summary>
        /// Starts at -1, below every valid index. An sbyte holds up to 127, which is enough for the
        /// fourteen pool positions.
        /// </summary>
        public static sbyte NumberSelPool = -1;

        /// <summary>
        /// Set to this instance at the start of InitializeComponent.
        /// </summary>
        internal MinerSettings UserControlToolTip;

        internal StackPanel AdvancedGR, AdvPropGR1, AdvCgminer, AdvPropGR2, BlockUfasoft, SettingsCgminer_2, TempCgGrid,
                      PoolsSettingPoclbmGR, SMTPAllGrid;

        internal StackPanel AdvOptTB2, PoolAndAPIPanel, MiningOnCPUandLiteSP, MiningCPUSP;

        internal Border SMTPDataGrid;

        internal TextBlock UserL, PasswL, PoolL, PortL, StartUpL, BackUpL, MinerL, DeviceTB, AddDevInCgminer, FPGACountTB,
                           DefaultTB, KernelT_CG, VectorT_Cg, IntensityT_Cg, QueueT_Cg, GPUThread_Cg, FailOverTB, NetDelayTB,
                           NoPoolDisableTB, NoRestartGPUTB, RefreshTimeText_Cg, msTB, ExtraFlags_Cg_TextBlock, ProxyTB, IpLB,
                           PortProxyLB, HD5TB, VectorsTB, FastloopTB, VectorsProxy, VectorsProxyTextBlock, AggressionLB,
                           KernelLang, WorkSizeLB, KernelTB, CPUblock, CPUThreadLB, TempBlock, TempLB, TempTarget_CgBlock,
                           TempOverHeat_CgBlock, TempCutOff_CgBlock, ProxyTB_, EngineBlock_Cg, EngineTB_Cg_TextBlock, MHzTB,
                           IfL, RestartL, WhenL, BackupServDopTB, SendEmailCBText, SettingsSMTP, SMTPServer_TB, SMTPPort_TB,
                           EmailSend_TB, PasswordEmailSend_TB, PoolName, APIKeyTextBlock, BalanceTB, EnableCPUTB, ThreadCPUTB,
                           LitecoinTB, CPUMiningTB, AllCPU_TB, TB_1, TB_2, TB_3, TB_4, TB_5, TB_6, TB_7, TB_8, TB_9, TB_10,
                           TB_11, TB_12, CommandL, AutoStartWorker, HashL, HashMHTB, AcceptL, AcceptedTB, LastAtTB, TimeAcceptTB;

        internal TextBox UserPrTB, PoolPrTB, PortPrTB, UserSecTB, PoolSecTB, PortSecTB, RefreshTime_Cg, ExtraFlags_Cg,
                         ProxyIpTextB, PortProxyTextB, VectorsDiabloTB, TemVideoTB, TempTarget_CgText, TempOverHeat_CgText,
                         TempCutOff_CgText, ProxyIpTextB_Cg, PortProxyTextB_Cg, EngineTB_Cg, TolerancePoclbmTB, FallBackTB,
                         SMTPServer, SMTPPort, EmailUser, apikey, ComLineTextB;

        internal PasswordBox PasswPrTB, PasswSecTB, PasswordEmailUser;

        internal ComboBox ExeCB, DeviceCB, KernelCB_CG, WorksizeCB_CG, VectorCB_CG, AgrCB, KernelCB, WorksizeCB, NumbThrCB,
                          TimeFallBackCB, AllEmailCombo, PoolNameCB, CountThreadCPUMiningCB;

        internal CheckBox ChooseDeviceCGminer, DefaultSetCH_Cg, FailOverChB, NetDelayChB, NoPoolDisableChB, NoRestartGPUChB,
                          ProxyCH, HD5CH, VectorsCH, FastloopCH, DontUseCH, ProxyCH_Cg, SendMessageCB, EnableCPUCB,
                          EnableLiteCoinCB, AllCPU_CH, CH_1, CH_2, CH_3, CH_4, CH_5, CH_6, CH_7, CH_8, CH_9, CH_10, CH_11,
                          CH_12, AutoCheck;

        internal Slider IntensitySlider_CG, QueueSlider_CG, GPUThreadSlider_CG;

        internal Image greenBird, ImgBTC;

        internal Button StartStopBT;

        /// <summary>
        /// Returns the same element with its own type, so a field can be created, placed and
        /// assigned in one expression. Call order sets the on-screen order.
        /// </summary>
        private static T AddTo<T>(Panel parent, T element) where T : UIElement
        {
            parent.Children.Add(element);
            return element;
        }

        /// <summary>
        /// Controls are added top to bottom in display order. Each handler is attached after the
        /// control's initial properties are set, so setting the intensity slider's range raises no
        /// event. All twelve CPU check boxes send both Checked and Unchecked to CH_1_Checked. The
        /// SMTP Border takes only one child, so a StackPanel holds its fields.
        /// </summary>
        private void InitializeComponent()
        {
            UserControlToolTip = this;

            AdvancedGR = new StackPanel();
            Content = new ScrollViewer { Content = AdvancedGR };

            // Primary and backup pool accounts
            UserL = AddTo(AdvancedGR, new TextBlock());
            PasswL = AddTo(AdvancedGR, new TextBlock());
            PoolL = AddTo(AdvancedGR, new TextBlock());
            PortL = AddTo(AdvancedGR, new TextBlock());
            StartUpL = AddTo(AdvancedGR, new TextBlock());
            BackUpL = AddTo(AdvancedGR, new TextBlock());
            UserPrTB = AddTo(AdvancedGR, new TextBox());
            UserPrTB.TextChanged += UserPrTB_TextChanged;
            PasswPrTB = AddTo(AdvancedGR, new PasswordBox());
            PasswPrTB.PasswordChanged += PasswPrTB_PasswordChanged;
            PoolPrTB = AddTo(AdvancedGR, new TextBox());
            PoolPrTB.TextChanged += PoolPrTB_TextChanged;
            PortPrTB = AddTo(AdvancedGR, new TextBox());
            PortPrTB.TextChanged += PortPrTB_TextChanged;
            UserSecTB = AddTo(AdvancedGR, new TextBox());
            UserSecTB.TextChanged += UserSecTB_TextChanged;
            PasswSecTB = AddTo(AdvancedGR, new PasswordBox());
            PasswSecTB.PasswordChanged += PasswSecTB_PasswordChanged;
            PoolSecTB = AddTo(AdvancedGR, new TextBox());
            PoolSecTB.TextChanged += PoolSecTB_TextChanged;
            PortSecTB = AddTo(AdvancedGR, new TextBox());
            PortSecTB.TextChanged += PortSecTB_TextChanged;

            // Miner and device choice
            AdvPropGR1 = AddTo(AdvancedGR, new StackPanel());
            MinerL = AddTo(AdvPropGR1, new TextBlock());
            ExeCB = AddTo(AdvPropGR1, new ComboBox());
            ExeCB.SelectionChanged += ExeCB_SelectionChanged;
            DeviceTB = AddTo(AdvPropGR1, new TextBlock());
            DeviceCB = AddTo(AdvPropGR1, new ComboBox());
            DeviceCB.SelectionChanged += DeviceCB_SelectionChanged;
            ChooseDeviceCGminer = AddTo(AdvPropGR1, new CheckBox());
            ChooseDeviceCGminer.Checked += ChooseDeviceCGminer_Checked;
            ChooseDeviceCGminer.Unchecked += ChooseDeviceCGminer_Unchecked;
            AddDevInCgminer = AddTo(AdvPropGR1, new TextBlock());
            FPGACountTB = AddTo(AdvPropGR1, new TextBlock());
            DefaultSetCH_Cg = AddTo(AdvPropGR1, new CheckBox());
            DefaultSetCH_Cg.Checked += DefaultSetCH_Cg_Checked;
            DefaultSetCH_Cg.Unchecked += DefaultSetCH_Cg_Unchecked;
            DefaultTB = AddTo(AdvPropGR1, new TextBlock());
            DefaultTB.MouseLeftButtonDown += TextBlock_MouseLeftButtonDown;

            // Cgminer tuning
            AdvCgminer = AddTo(AdvancedGR, new StackPanel());
            KernelT_CG = AddTo(AdvCgminer, new TextBlock());
            KernelCB_CG = AddTo(AdvCgminer, new ComboBox());
            KernelCB_CG.SelectionChanged += KernelCB_CG_SelectionChanged;
            WorksizeCB_CG = AddTo(AdvCgminer, new ComboBox());
            WorksizeCB_CG.SelectionChanged += WorksizeCB_CG_SelectionChanged;
            VectorT_Cg = AddTo(AdvCgminer, new TextBlock());
            VectorCB_CG = AddTo(AdvCgminer, new ComboBox());
            VectorCB_CG.SelectionChanged += VectorCB_CG_SelectionChanged;
            IntensityT_Cg = AddTo(AdvCgminer, new TextBlock());
            IntensitySlider_CG = AddTo(AdvCgminer, new Slider { Minimum = -10, Maximum = 10 });
            IntensitySlider_CG.ValueChanged += IntensitySlider_CG_ValueChanged;
            IntensitySlider_CG.PreviewMouseDown += IntensitySlider_CG_PreviewMouseDown;
            IntensitySlider_CG.PreviewMouseUp += IntensitySlider_CG_PreviewMouseUp;
            QueueT_Cg = AddTo(AdvCgminer, new TextBlock());
            QueueSlider_CG = AddTo(AdvCgminer, new Slider());
            QueueSlider_CG.ValueChanged += QueueSlider_CG_ValueChanged;
            GPUThread_Cg = AddTo(AdvCgminer, new TextBlock());
            GPUThreadSlider_CG = AddTo(AdvCgminer, new Slider());
            GPUThreadSlider_CG.ValueChanged += GPUThreadSlider_CG_ValueChanged;
            FailOverChB = AddTo(AdvCgminer, new CheckBox());
            FailOverChB.Checked += FailOverChB_Checked;
            FailOverChB.Unchecked += FailOverChB_Unchecked;
            FailOverTB = AddTo(AdvCgminer, new TextBlock());
            FailOverTB.MouseLeftButtonDown += FailOverTB_MouseLeftButtonDown;
            NetDelayChB = AddTo(AdvCgminer, new CheckBox());
            NetDelayChB.Checked += NetDelayChB_Checked;
            NetDelayChB.Unchecked += NetDelayChB_Unchecked;
            NetDelayTB = AddTo(AdvCgminer, new TextBlock());
            NetDelayTB.MouseLeftButtonDown += NetDelayTB_MouseLeftButtonDown;
            NoPoolDisableChB = AddTo(AdvCgminer, new CheckBox());
            NoPoolDisableChB.Checked += NoPoolDisableChB_Checked;
            NoPoolDisableChB.Unchecked += NoPoolDisableChB_Unchecked;
            NoPoolDisableTB = AddTo(AdvCgminer, new TextBlock());
            NoPoolDisableTB.MouseLeftButtonDown += NoPoolDisableTB_MouseLeftButtonDown;
            NoRestartGPUChB = AddTo(AdvCgminer, new CheckBox());
            NoRestartGPUChB.Checked += NoRestartGPUChB_Checked;
            NoRestartGPUChB.Unchecked += NoRestartGPUChB_Unchecked;
            NoRestartGPUTB = AddTo(AdvCgminer, new TextBlock());
            NoRestartGPUTB.MouseLeftButtonDown += NoRestartGPUTB_MouseLeftButtonDown;
            RefreshTimeText_Cg = AddTo(AdvCgminer, new TextBlock());
            RefreshTime_Cg = AddTo(AdvCgminer, new TextBox());
            RefreshTime_Cg.TextChanged += RefreshTime_Cg_TextChanged;
            msTB = AddTo(AdvCgminer, new TextBlock());
            ExtraFlags_Cg_TextBlock = AddTo(AdvCgminer, new TextBlock());
            ExtraFlags_Cg = AddTo(AdvCgminer, new TextBox());
            ExtraFlags_Cg.TextChanged += ExtraFlags_Cg_TextChanged;

            // Proxy, poclbm and temperature options
            AdvPropGR2 = AddTo(AdvancedGR, new StackPanel());
            ProxyCH = AddTo(AdvPropGR2, new CheckBox());
            ProxyCH.Checked += ProxyCH_Checked;
            ProxyCH.Unchecked += ProxyCH_Unchecked;
            ProxyTB = AddTo(AdvPropGR2, new TextBlock());
            IpLB = AddTo(AdvPropGR2, new TextBlock());
            ProxyIpTextB = AddTo(AdvPropGR2, new TextBox());
            ProxyIpTextB.TextChanged += IpTextB_TextChanged;
            PortProxyLB = AddTo(AdvPropGR2, new TextBlock());
            PortProxyTextB = AddTo(AdvPropGR2, new TextBox());
            PortProxyTextB.TextChanged += PortProxyTextB_TextChanged;
            HD5CH = AddTo(AdvPropGR2, new CheckBox());
            HD5CH.Checked += HD5CH_Checked;
            HD5CH.Unchecked += HD5CH_Unchecked;
            HD5TB = AddTo(AdvPropGR2, new TextBlock());
            VectorsCH = AddTo(AdvPropGR2, new CheckBox());
            VectorsCH.Unchecked += VectorsCH_Unchecked;
            VectorsCH.Checked += VectorsCH_Checked;
            VectorsTB = AddTo(AdvPropGR2, new TextBlock());
            FastloopCH = AddTo(AdvPropGR2, new CheckBox());
            FastloopCH.Checked += FastloopCH_Checked;
            FastloopCH.Unchecked += FastloopCH_Unchecked;
            FastloopTB = AddTo(AdvPropGR2, new TextBlock());
            VectorsProxy = AddTo(AdvPropGR2, new TextBlock());
            VectorsProxyTextBlock = AddTo(AdvPropGR2, new TextBlock());
            VectorsDiabloTB = AddTo(AdvPropGR2, new TextBox());
            VectorsDiabloTB.TextChanged += VectorsDiabloTB_TextChanged;
            AggressionLB = AddTo(AdvPropGR2, new TextBlock());
            KernelLang = AddTo(AdvPropGR2, new TextBlock());
            WorkSizeLB = AddTo(AdvPropGR2, new TextBlock());
            AgrCB = AddTo(AdvPropGR2, new ComboBox());
            AgrCB.SelectionChanged += AgrCB_SelectionChanged;
            KernelCB = AddTo(AdvPropGR2, new ComboBox());
            KernelCB.SelectionChanged += KernelCB_SelectionChanged;
            KernelTB = AddTo(AdvPropGR2, new TextBlock());
            WorksizeCB = AddTo(AdvPropGR2, new ComboBox());
            WorksizeCB.SelectionChanged += WorksizeCB_SelectionChanged;
            CPUblock = AddTo(AdvPropGR2, new TextBlock());
            CPUThreadLB = AddTo(AdvPropGR2, new TextBlock());
            NumbThrCB = AddTo(AdvPropGR2, new ComboBox());
            NumbThrCB.SelectionChanged += NumbThrCB_SelectionChanged;
            TempBlock = AddTo(AdvPropGR2, new TextBlock());
            TempLB = AddTo(AdvPropGR2, new TextBlock());
            TemVideoTB = AddTo(AdvPropGR2, new TextBox());
            TemVideoTB.TextChanged += TemVideoTB_TextChanged;

            BlockUfasoft = AddTo(AdvancedGR, new StackPanel());
            DontUseCH = AddTo(BlockUfasoft, new CheckBox());
            DontUseCH.Unchecked += DontUseCH_Unchecked;
            DontUseCH.Checked += DontUseCH_Checked;

            // Cgminer temperatures, proxy and engine clock
            SettingsCgminer_2 = AddTo(AdvancedGR, new StackPanel());
            TempCgGrid = AddTo(SettingsCgminer_2, new StackPanel());
            TempTarget_CgBlock = AddTo(TempCgGrid, new TextBlock());
            TempTarget_CgText = AddTo(TempCgGrid, new TextBox());
            TempTarget_CgText.TextChanged += TempTarget_CgText_TextChanged;
            TempOverHeat_CgBlock = AddTo(TempCgGrid, new TextBlock());
            TempOverHeat_CgText = AddTo(TempCgGrid, new TextBox());
            TempOverHeat_CgText.TextChanged += TempOverHeat_CgText_TextChanged;
            TempCutOff_CgBlock = AddTo(TempCgGrid, new TextBlock());
            TempCutOff_CgText = AddTo(TempCgGrid, new TextBox());
            TempCutOff_CgText.TextChanged += TempCutOff_CgText_TextChanged;
            ProxyCH_Cg = AddTo(SettingsCgminer_2, new CheckBox());
            ProxyCH_Cg.Checked += ProxyCH_Cg_Checked;
            ProxyCH_Cg.Unchecked += ProxyCH_Cg_Unchecked;
            ProxyTB_ = AddTo(SettingsCgminer_2, new TextBlock());
            ProxyTB_.MouseLeftButtonDown += ProxyTB__MouseLeftButtonDown;
            ProxyIpTextB_Cg = AddTo(SettingsCgminer_2, new TextBox());
            ProxyIpTextB_Cg.TextChanged += ProxyIpTextB_Cg_TextChanged;
            PortProxyTextB_Cg = AddTo(SettingsCgminer_2, new TextBox());
            PortProxyTextB_Cg.TextChanged += PortProxyTextB_Cg_TextChanged;
            EngineBlock_Cg = AddTo(SettingsCgminer_2, new TextBlock());
            EngineTB_Cg_TextBlock = AddTo(SettingsCgminer_2, new TextBlock());
            EngineTB_Cg = AddTo(SettingsCgminer_2, new TextBox());
            EngineTB_Cg.TextChanged += EngineTB_Cg_TextChanged;
            MHzTB = AddTo(SettingsCgminer_2, new TextBlock());

            // Poclbm tolerance and fallback
            PoolsSettingPoclbmGR = AddTo(AdvancedGR, new StackPanel());
            IfL = AddTo(PoolsSettingPoclbmGR, new TextBlock());
            TolerancePoclbmTB = AddTo(PoolsSettingPoclbmGR, new TextBox());
            TolerancePoclbmTB.TextChanged += TolerancePoclbm_TextChanged;
            RestartL = AddTo(PoolsSettingPoclbmGR, new TextBlock());
            AdvOptTB2 = AddTo(PoolsSettingPoclbmGR, new StackPanel());
            WhenL = AddTo(AdvOptTB2, new TextBlock());
            FallBackTB = AddTo(AdvOptTB2, new TextBox());
            FallBackTB.TextChanged += FallBackTB_TextChanged;
            TimeFallBackCB = AddTo(AdvOptTB2, new ComboBox());
            TimeFallBackCB.SelectionChanged += TimeFallBackCB_SelectionChanged;
            BackupServDopTB = AddTo(AdvOptTB2, new TextBlock());

            // E-mail notifications
            SMTPAllGrid = AddTo(AdvancedGR, new StackPanel());
            SendMessageCB = AddTo(SMTPAllGrid, new CheckBox());
            SendMessageCB.Unchecked += SendMessageCB_Unchecked;
            SendMessageCB.Checked += SendMessageCB_Checked;
            SendEmailCBText = AddTo(SMTPAllGrid, new TextBlock());
            SMTPDataGrid = AddTo(SMTPAllGrid, new Border());
            var smtpDataPanel = new StackPanel();
            SMTPDataGrid.Child = smtpDataPanel;
            SettingsSMTP = AddTo(smtpDataPanel, new TextBlock());
            AllEmailCombo = AddTo(smtpDataPanel, new ComboBox());
            AllEmailCombo.SelectionChanged += AllEmailCombo_SelectionChanged;
            SMTPServer_TB = AddTo(smtpDataPanel, new TextBlock());
            SMTPServer = AddTo(smtpDataPanel, new TextBox());
            SMTPPort_TB = AddTo(smtpDataPanel, new TextBlock());
            SMTPPort = AddTo(smtpDataPanel, new TextBox());
            EmailSend_TB = AddTo(smtpDataPanel, new TextBlock());
            EmailUser = AddTo(smtpDataPanel, new TextBox());
            PasswordEmailSend_TB = AddTo(smtpDataPanel, new TextBlock());
            PasswordEmailUser = AddTo(smtpDataPanel, new PasswordBox());

            // Pool statistics API
            PoolAndAPIPanel = AddTo(AdvancedGR, new StackPanel());
            PoolName = AddTo(PoolAndAPIPanel, new TextBlock());
            PoolNameCB = AddTo(PoolAndAPIPanel, new ComboBox());
            PoolNameCB.SelectionChanged += PoolNameCB_SelectionChanged;
            APIKeyTextBlock = AddTo(PoolAndAPIPanel, new TextBlock());
            apikey = AddTo(PoolAndAPIPanel, new TextBox());
            apikey.TextChanged += apikey_TextChanged;
            greenBird = AddTo(PoolAndAPIPanel, new Image());
            BalanceTB = AddTo(PoolAndAPIPanel, new TextBlock());
            ImgBTC = AddTo(PoolAndAPIPanel, new Image());

            // CPU and Litecoin mining
            MiningOnCPUandLiteSP = AddTo(AdvancedGR, new StackPanel());
            EnableCPUCB = AddTo(MiningOnCPUandLiteSP, new CheckBox());
            EnableCPUCB.Checked += EnableCPUCB_Checked;
            EnableCPUCB.Unchecked += EnableCPUCB_Unchecked;
            EnableCPUTB = AddTo(MiningOnCPUandLiteSP, new TextBlock());
            ThreadCPUTB = AddTo(MiningOnCPUandLiteSP, new TextBlock());
            CountThreadCPUMiningCB = AddTo(MiningOnCPUandLiteSP, new ComboBox());
            CountThreadCPUMiningCB.SelectionChanged += CountThreadCPUMiningCB_SelectionChanged;
            EnableLiteCoinCB = AddTo(MiningOnCPUandLiteSP, new CheckBox());
            EnableLiteCoinCB.Checked += EnableLiteCoinCB_Checked;
            EnableLiteCoinCB.Unchecked += EnableLiteCoinCB_Unchecked;
            LitecoinTB = AddTo(MiningOnCPUandLiteSP, new TextBlock());
            MiningCPUSP = AddTo(MiningOnCPUandLiteSP, new StackPanel());
            CPUMiningTB = AddTo(MiningCPUSP, new TextBlock());
            AllCPU_CH = AddTo(MiningCPUSP, new CheckBox());
            AllCPU_CH.Checked += AllCPU_CH_Checked;
            AllCPU_CH.Unchecked += AllCPU_CH_Unchecked;
            AllCPU_TB = AddTo(MiningCPUSP, new TextBlock());
            CH_1 = AddTo(MiningCPUSP, new CheckBox());
            CH_1.Checked += CH_1_Checked;
            CH_1.Unchecked += CH_1_Checked;
            TB_1 = AddTo(MiningCPUSP, new TextBlock());
            CH_2 = AddTo(MiningCPUSP, new CheckBox());
            CH_2.Checked += CH_1_Checked;
            CH_2.Unchecked += CH_1_Checked;
            TB_2 = AddTo(MiningCPUSP, new TextBlock());
            CH_3 = AddTo(MiningCPUSP, new CheckBox());
            CH_3.Checked += CH_1_Checked;
            CH_3.Unchecked += CH_1_Checked;
            TB_3 = AddTo(MiningCPUSP, new TextBlock());
            CH_4 = AddTo(MiningCPUSP, new CheckBox());
            CH_4.Checked += CH_1_Checked;
            CH_4.Unchecked += CH_1_Checked;
            TB_4 = AddTo(MiningCPUSP, new TextBlock());
            CH_5 = AddTo(MiningCPUSP, new CheckBox());
            CH_5.Checked += CH_1_Checked;
            CH_5.Unchecked += CH_1_Checked;
            TB_5 = AddTo(MiningCPUSP, new TextBlock());
            CH_6 = AddTo(MiningCPUSP, new CheckBox());
            CH_6.Checked += CH_1_Checked;
            CH_6.Unchecked += CH_1_Checked;
            TB_6 = AddTo(MiningCPUSP, new TextBlock());
            CH_7 = AddTo(MiningCPUSP, new CheckBox());
            CH_7.Checked += CH_1_Checked;
            CH_7.Unchecked += CH_1_Checked;
            TB_7 = AddTo(MiningCPUSP, new TextBlock());
            CH_8 = AddTo(MiningCPUSP, new CheckBox());
            CH_8.Checked += CH_1_Checked;
            CH_8.Unchecked += CH_1_Checked;
            TB_8 = AddTo(MiningCPUSP, new TextBlock());
            CH_9 = AddTo(MiningCPUSP, new CheckBox());
            CH_9.Checked += CH_1_Checked;
            CH_9.Unchecked += CH_1_Checked;
            TB_9 = AddTo(MiningCPUSP, new TextBlock());
            CH_10 = AddTo(MiningCPUSP, new CheckBox());
            CH_10.Checked += CH_1_Checked;
            CH_10.Unchecked += CH_1_Checked;
            TB_10 = AddTo(MiningCPUSP, new TextBlock());
            CH_11 = AddTo(MiningCPUSP, new CheckBox());
            CH_11.Checked += CH_1_Checked;
            CH_11.Unchecked += CH_1_Checked;
            TB_11 = AddTo(MiningCPUSP, new TextBlock());
            CH_12 = AddTo(MiningCPUSP, new CheckBox());
            CH_12.Checked += CH_1_Checked;
            CH_12.Unchecked += CH_1_Checked;
            TB_12 = AddTo(MiningCPUSP, new TextBlock());

            // Command line, status and start/stop
            CommandL = AddTo(AdvancedGR, new TextBlock());
            AutoCheck = AddTo(AdvancedGR, new CheckBox());
            AutoCheck.Checked += CheckBox_Checked;
            AutoCheck.Unchecked += CheckBox_Unchecked;
            AutoStartWorker = AddTo(AdvancedGR, new TextBlock());
            ComLineTextB = AddTo(AdvancedGR, new TextBox());
            HashL = AddTo(AdvancedGR, new TextBlock());
            HashMHTB = AddTo(AdvancedGR, new TextBlock());
            AcceptL = AddTo(AdvancedGR, new TextBlock());
            AcceptedTB = AddTo(AdvancedGR, new TextBlock());
            LastAtTB = AddTo(AdvancedGR, new TextBlock());
            TimeAcceptTB = AddTo(AdvancedGR, new TextBlock());
            StartStopBT = AddTo(AdvancedGR, new Button());
            StartStopBT.Click += StartStopBT_Click;
        }
    }
}
