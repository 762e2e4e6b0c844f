// Stand-in for AMD's ADL wrapper (ADL.cs of the ADL SDK) and the driver DLL behind it, neither of which can be had here.
// It is compiled into the program in the wrapper's place and holds only the members that ControlVideo calls.
// Behind them: one simulated AMD adapter per AMD or ATI card in Global.NamesVideo, kept in memory;
// the Get functions read its state, the Set functions change it. Clocks are in 10 kHz units, VDDC in mV.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using solvoVo;

namespace ATI.ADL
{
    public delegate IntPtr ADL_Main_Memory_Alloc(int size);
    public delegate int ADL_Main_Control_Create(ADL_Main_Memory_Alloc callback, int enumConnectedAdapters);
    public delegate int ADL_Main_Control_Refresh();
    public delegate int ADL_Main_Control_Destroy();
    public delegate int ADL_Adapter_NumberOfAdapters_Get(ref int numAdapters);
    public delegate int ADL_Adapter_AdapterInfo_Get(IntPtr info, int inputSize);
    public delegate int ADL_Adapter_Active_Get(int adapterIndex, ref int status);
    public delegate int ADL_Adapter_Memoryinfo_Get(int adapterIndex, ref ADLMemoryInfo info);
    public delegate int ADL_Adapter_VideoBiosInfo_Get(int adapterIndex, ref ADLBiosInfo info);
    public delegate int ADL_Overdrive5_Temperature_Get(int adapterIndex, int thermalControllerIndex, ref ADLTemperature temperature);
    public delegate int ADL_Overdrive5_PowerControl_Caps(int adapterIndex, ref int supported);
    public delegate int ADL_Overdrive5_PowerControlInfo_Get(int adapterIndex, ref ADLPowerControlInfo info);
    public delegate int ADL_Overdrive5_PowerControl_Get(int adapterIndex, ref int currentValue, ref int defaultValue);
    public delegate int ADL_Overdrive5_PowerControl_Set(int adapterIndex, int value);
    public delegate int ADL_Overdrive5_FanSpeedInfo_Get(int adapterIndex, int thermalControllerIndex, ref ADLFanSpeedInfo info);
    public delegate int ADL_Overdrive5_FanSpeed_Get(int adapterIndex, int thermalControllerIndex, ref ADLFanSpeedValue value);
    public delegate int ADL_Overdrive5_FanSpeed_Set(int adapterIndex, int thermalControllerIndex, ref ADLFanSpeedValue value);
    public delegate int ADL_Overdrive5_FanSpeedToDefault_Set(int adapterIndex, int thermalControllerIndex);
    public delegate int ADL_Overdrive5_CurrentActivity_Get(int adapterIndex, ref ADLPMActivity activity);
    public delegate int ADL_Overdrive5_ODParameters_Get(int adapterIndex, ref ADLODParameters parameters);
    public delegate int ADL_Overdrive5_ODPerformanceLevels_Get(int adapterIndex, int isDefault, ref ADLODPerformanceLevels levels);
    public delegate int ADL_Overdrive5_ODPerformanceLevels_Set(int adapterIndex, ref ADLODPerformanceLevels levels);

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ADLAdapterInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string AdapterName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string DriverPathExt;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ADLAdapterInfoArray
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public ADLAdapterInfo[] ADLAdapterInfo;
    }

    public struct ADLMemoryInfo { public long iMemorySize; }
    public struct ADLBiosInfo { public string strPartNumber; }
    public struct ADLTemperature { public int iTemperature; }
    public struct ADLPowerControlInfo { public int iMinValue, iMaxValue; }
    public struct ADLFanSpeedInfo { public int iSize, iFlags, iMinPercent, iMaxPercent, iMinRPM, iMaxRPM; }
    public struct ADLFanSpeedValue { public int iSize, iSpeedType, iFanSpeed, iFlags; }
    public struct ADLPMActivity { public int iEngineClock, iMemoryClock, iVddc, iActivityPercent; }
    public struct ADLODParameterRange { public int iMin, iMax; }
    public struct ADLODParameters { public int iNumberOfPerformanceLevels; public ADLODParameterRange sEngineClock, sMemoryClock, sVddc; }
    public struct ADLODPerformanceLevel { public int iEngineClock, iMemoryClock, iVddc; }
    public struct ADLODPerformanceLevels { public int iSize, iReserved; public ADLODPerformanceLevel[] Array; }

    public static class ADLDefines
    {
        public const int ADL_DL_FANCTRL_SUPPORTS_PERCENT_READ = 1;
        public const int ADL_DL_FANCTRL_SUPPORTS_RPM_READ = 4;
        public const int ADL_DL_FANCTRL_SPEED_TYPE_PERCENT = 1;
        public const int ADL_DL_FANCTRL_SPEED_TYPE_RPM = 2;
    }

    public static class ADL
    {
        public const int ADL_OK = 0;
        public const int ADL_ERR = -1;
        private const int RpmPerPercent = 50;

        private class SimAdapter
        {
            public string Name, DriverPath;
            public ADLODPerformanceLevel[] Levels, DefaultLevels;
            public int Fan = 40, DefaultFan = 40, Power = 0, DefaultPower = 0, Temperature = 65000, Activity = 99;
        }

        private static List<SimAdapter> Adapters = new List<SimAdapter>();

        private static readonly ADLODPerformanceLevel[] StockLevels =
        {
            new ADLODPerformanceLevel { iEngineClock = 30000, iMemoryClock = 15000, iVddc = 950 },
            new ADLODPerformanceLevel { iEngineClock = 50000, iMemoryClock = 120000, iVddc = 1000 },
            new ADLODPerformanceLevel { iEngineClock = 85000, iMemoryClock = 120000, iVddc = 1100 }
        };

        private static SimAdapter Get(int index)
        {
            return index >= 0 && index < Adapters.Count ? Adapters[index] : null;
        }

        public static ADL_Main_Memory_Alloc ADL_Main_Memory_Alloc = size => Marshal.AllocCoTaskMem(size);

        public static ADL_Main_Control_Create ADL_Main_Control_Create = (callback, enumConnected) =>
        {
            Adapters.Clear();
            foreach (string name in Global.NamesVideo)
            {
                if (!(name.Contains("AMD") || name.Contains("ATI"))) continue;
                Adapters.Add(new SimAdapter
                {
                    Name = name,
                    DriverPath = "System\\CurrentControlSet\\Control\\Video\\" + Adapters.Count.ToString("0000"),
                    Levels = (ADLODPerformanceLevel[])StockLevels.Clone(),
                    DefaultLevels = (ADLODPerformanceLevel[])StockLevels.Clone()
                });
            }
            return ADL_OK;
        };

        public static ADL_Main_Control_Refresh ADL_Main_Control_Refresh = () => ADL_OK;

        public static ADL_Main_Control_Destroy ADL_Main_Control_Destroy = () => { Adapters.Clear(); return ADL_OK; };

        public static ADL_Adapter_NumberOfAdapters_Get ADL_Adapter_NumberOfAdapters_Get = delegate (ref int count)
        {
            count = Adapters.Count;
            return ADL_OK;
        };

        public static ADL_Adapter_AdapterInfo_Get ADL_Adapter_AdapterInfo_Get = (buffer, size) =>
        {
            ADLAdapterInfoArray info = new ADLAdapterInfoArray { ADLAdapterInfo = new ADLAdapterInfo[40] };
            for (int i = 0; i < Adapters.Count && i < 40; i++)
            {
                info.ADLAdapterInfo[i].AdapterName = Adapters[i].Name;
                info.ADLAdapterInfo[i].DriverPathExt = Adapters[i].DriverPath;
            }
            if (size < Marshal.SizeOf(info)) return ADL_ERR;
            Marshal.StructureToPtr(info, buffer, false);
            return ADL_OK;
        };

        public static ADL_Adapter_Active_Get ADL_Adapter_Active_Get = delegate (int index, ref int active)
        {
            active = Get(index) != null ? 1 : 0;
            return active == 1 ? ADL_OK : ADL_ERR;
        };

        public static ADL_Adapter_Memoryinfo_Get ADL_Adapter_Memoryinfo_Get = delegate (int index, ref ADLMemoryInfo info)
        {
            info.iMemorySize = 2048L * 1048576;
            return Get(index) != null ? ADL_OK : ADL_ERR;
        };

        public static ADL_Adapter_VideoBiosInfo_Get ADL_Adapter_VideoBiosInfo_Get = delegate (int index, ref ADLBiosInfo info)
        {
            info.strPartNumber = "113-SIMULATED-" + index;
            return Get(index) != null ? ADL_OK : ADL_ERR;
        };

        public static ADL_Overdrive5_Temperature_Get ADL_Overdrive5_Temperature_Get = delegate (int index, int thermal, ref ADLTemperature temperature)
        {
            SimAdapter a = Get(index);
            if (a == null) return ADL_ERR;
            temperature.iTemperature = a.Temperature;
            return ADL_OK;
        };

        public static ADL_Overdrive5_PowerControl_Caps ADL_Overdrive5_PowerControl_Caps = delegate (int index, ref int supported)
        {
            supported = Get(index) != null ? 1 : 0;
            return ADL_OK;
        };

        public static ADL_Overdrive5_PowerControlInfo_Get ADL_Overdrive5_PowerControlInfo_Get = delegate (int index, ref ADLPowerControlInfo info)
        {
            info.iMinValue = -20;
            info.iMaxValue = 20;
            return Get(index) != null ? ADL_OK : ADL_ERR;
        };

        public static ADL_Overdrive5_PowerControl_Get ADL_Overdrive5_PowerControl_Get = delegate (int index, ref int current, ref int defaultValue)
        {
            SimAdapter a = Get(index);
            if (a == null) return ADL_ERR;
            current = a.Power;
            defaultValue = a.DefaultPower;
            return ADL_OK;
        };

        public static ADL_Overdrive5_PowerControl_Set ADL_Overdrive5_PowerControl_Set = (index, value) =>
        {
            SimAdapter a = Get(index);
            if (a == null || value < -20 || value > 20) return ADL_ERR;
            a.Power = value;
            return ADL_OK;
        };

        public static ADL_Overdrive5_FanSpeedInfo_Get ADL_Overdrive5_FanSpeedInfo_Get = delegate (int index, int thermal, ref ADLFanSpeedInfo info)
        {
            info.iSize = Marshal.SizeOf(typeof(ADLFanSpeedInfo));
            // 2 and 8: the fan speed can be written in percent and in RPM
            info.iFlags = ADLDefines.ADL_DL_FANCTRL_SUPPORTS_PERCENT_READ | 2 | ADLDefines.ADL_DL_FANCTRL_SUPPORTS_RPM_READ | 8;
            info.iMinPercent = 0;
            info.iMaxPercent = 100;
            info.iMinRPM = 0;
            info.iMaxRPM = 100 * RpmPerPercent;
            return Get(index) != null ? ADL_OK : ADL_ERR;
        };

        public static ADL_Overdrive5_FanSpeed_Get ADL_Overdrive5_FanSpeed_Get = delegate (int index, int thermal, ref ADLFanSpeedValue value)
        {
            SimAdapter a = Get(index);
            if (a == null) return ADL_ERR;
            value.iFanSpeed = value.iSpeedType == ADLDefines.ADL_DL_FANCTRL_SPEED_TYPE_RPM ? a.Fan * RpmPerPercent : a.Fan;
            return ADL_OK;
        };

        public static ADL_Overdrive5_FanSpeed_Set ADL_Overdrive5_FanSpeed_Set = delegate (int index, int thermal, ref ADLFanSpeedValue value)
        {
            SimAdapter a = Get(index);
            if (a == null) return ADL_ERR;
            int percent = value.iSpeedType == ADLDefines.ADL_DL_FANCTRL_SPEED_TYPE_RPM ? value.iFanSpeed / RpmPerPercent : value.iFanSpeed;
            if (percent < 0 || percent > 100) return ADL_ERR;
            a.Fan = percent;
            return ADL_OK;
        };

        public static ADL_Overdrive5_FanSpeedToDefault_Set ADL_Overdrive5_FanSpeedToDefault_Set = (index, thermal) =>
        {
            SimAdapter a = Get(index);
            if (a == null) return ADL_ERR;
            a.Fan = a.DefaultFan;
            return ADL_OK;
        };

        public static ADL_Overdrive5_CurrentActivity_Get ADL_Overdrive5_CurrentActivity_Get = delegate (int index, ref ADLPMActivity activity)
        {
            SimAdapter a = Get(index);
            if (a == null) return ADL_ERR;
            ADLODPerformanceLevel top = a.Levels[a.Levels.Length - 1];
            activity.iEngineClock = top.iEngineClock;
            activity.iMemoryClock = top.iMemoryClock;
            activity.iVddc = top.iVddc;
            activity.iActivityPercent = a.Activity;
            return ADL_OK;
        };

        public static ADL_Overdrive5_ODParameters_Get ADL_Overdrive5_ODParameters_Get = delegate (int index, ref ADLODParameters parameters)
        {
            parameters.iNumberOfPerformanceLevels = StockLevels.Length;
            parameters.sEngineClock = new ADLODParameterRange { iMin = 30000, iMax = 120000 };
            parameters.sMemoryClock = new ADLODParameterRange { iMin = 15000, iMax = 150000 };
            parameters.sVddc = new ADLODParameterRange { iMin = 800, iMax = 1300 };
            return Get(index) != null ? ADL_OK : ADL_ERR;
        };

        public static ADL_Overdrive5_ODPerformanceLevels_Get ADL_Overdrive5_ODPerformanceLevels_Get = delegate (int index, int isDefault, ref ADLODPerformanceLevels levels)
        {
            SimAdapter a = Get(index);
            if (a == null) return ADL_ERR;
            levels.Array = new ADLODPerformanceLevel[9];
            (isDefault == 1 ? a.DefaultLevels : a.Levels).CopyTo(levels.Array, 0);
            return ADL_OK;
        };

        public static ADL_Overdrive5_ODPerformanceLevels_Set ADL_Overdrive5_ODPerformanceLevels_Set = delegate (int index, ref ADLODPerformanceLevels levels)
        {
            SimAdapter a = Get(index);
            if (a == null || levels.Array == null || levels.Array.Length < a.Levels.Length) return ADL_ERR;
            System.Array.Copy(levels.Array, a.Levels, a.Levels.Length);
            return ADL_OK;
        };
    }
}
