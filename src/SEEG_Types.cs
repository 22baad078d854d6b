using System.Runtime.InteropServices;

namespace GarteZa
{
    // Output waveform types of the driver
    enum OutputFunction
    {
        Output_Off = 0,
        Output_Sine,
        Output_Triangle,
        Output_Square,
        Output_RectanglePulse,
        Output_TrianglePulse,
        Output_Hysteresis,
        Output_PlayWaveform
    }

    // Output leads; the driver shorts channels 10 to 22 together, so they have no value of their own
    enum OutputLead_E
    {
        Lead_Ch1 = 0,
        Lead_Ch2,
        Lead_Ch3,
        Lead_Ch4,
        Lead_Ch5,
        Lead_Ch6,
        Lead_Ch7,
        Lead_Ch8,
        Lead_Ch9
    }

    // Baseline reset test modes
    enum BaselineReset_E
    {
        Baseline_Off = 0,
        Baseline_50Hz,
        Baseline_60Hz,
        Baseline_80Hz,
        Baseline_100Hz
    }

    // CB function of connection status change, for RegistConnectCB
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate void ConnectCB([MarshalAs(UnmanagedType.I1)] bool connected);

    // CB function of time-amplitude report from FW, for RegisterTimeAmpCB
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate void TimeAmpCB(double time, double amp);

    // CB function of frequency change, for RegisterSyncFreqCB
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate void SyncFreqCB(double freq);

    // CB function of main function change, for RegisterSyncMainFuncCB
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate void SyncMainFuncCB(OutputFunction func);
}
