namespace solvoVo
{
    // State of one AMD card on the overclock tab: clocks in MHz, VDDC in volts
    public class CharacVideos
    {
        public string Name, Archit, VersionOpenCl, VersDriver, BIOS;
        public int IndexAdapter, MinPower, MaxPower, CurrentPower, DefaultPower, FanFlags, FanStrSize, MinFan, MaxFan, CurrentFan,
                   FanSpeedRpm, CurrentCore, CurrentMemory, GPULoad, iNumberOfPerformanceLevels, MinCore, MaxCore, MinMemory,
                   MaxMemory, DefaultCore, DefaultMem, DefaultVDDC;
        public double MemorySize, GPUTemp, CurrentVDDC, MinVDDC, MaxVDDC;
        public bool IsSupportPower;

        public void ClearAll()
        {
            Name = Archit = VersionOpenCl = VersDriver = BIOS = null;
            IndexAdapter = MinPower = MaxPower = CurrentPower = DefaultPower = FanFlags = FanStrSize = MinFan = MaxFan = CurrentFan =
                FanSpeedRpm = CurrentCore = CurrentMemory = GPULoad = iNumberOfPerformanceLevels = MinCore = MaxCore = MinMemory =
                MaxMemory = DefaultCore = DefaultMem = DefaultVDDC = 0;
            MemorySize = GPUTemp = CurrentVDDC = MinVDDC = MaxVDDC = 0;
            IsSupportPower = false;
        }
    }

    // An ADL adapter index joined to a card of Global.NamesVideo
    public class NumbAndNameCl
    {
        public int Index { get; private set; }
        public string Name { get; private set; }
        public string VersionOpenCl { get; private set; }
        public string Archit { get; private set; }
        public string VersDriver { get; private set; }

        public NumbAndNameCl(int index, string name, string versionOpenCl, string archit, string versDriver)
        {
            Index = index;
            Name = name;
            VersionOpenCl = versionOpenCl;
            Archit = archit;
            VersDriver = versDriver;
        }
    }

    // The previous timer sample of the overclock tab
    public class PrevStep
    {
        public int CurrentCore, CurrentFan, CurrentMemory, CurrentPower;
        public double CurrentVDDC;
    }
}
