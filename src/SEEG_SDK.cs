using System;
using System.Runtime.InteropServices;

namespace GarteZa
{
    /// <summary>
    /// Static P/Invoke surface over the native simulator driver; every entry point uses Cdecl, so a
    /// declaration with any other convention would corrupt the native stack on return.
    /// </summary>
    class SEEG_SDK
    {
        /// <summary>
        /// Resolved at first call through the normal DLL search path, so the library must sit
        /// beside the executable or on the path, or the first call throws DllNotFoundException.
        /// </summary>
        private const string dllname = "GarteZa.dll";

        // Defaut settings
        public const double DefaultAmplitude = 100;
        /// <summary>
        /// Double because SetFrequency takes a double; changing it to an integer type would still
        /// compile but would drop fractional defaults like the 0.5 sweep start.
        /// </summary>
        public const double DefaultFrequency = 10;
        /// <summary>
        /// Int, not double, because SetDCOffset and GetDCOffset exchange an int setting rather than
        /// a measured value.
        /// </summary>
        public const int DefaultDCOffset = 0;
        /// <summary>
        /// Applied only when the output waveform is square, per SetPulseWidth; the other waveforms
        /// ignore this value.
        /// </summary>
        public const double DefaultPulseWidth = 100;

        /// <summary>
        /// Default sweep covers 0.5 to 150 in the same unit as SetFrequency, so the start must stay
        /// below the stop when these are passed to SetFreqScanSine together.
        /// </summary>
        public const double DefaultScanSineStartFreq = 0.5;
        public const double DefaultScanSineStopFreq = 150;
        /// <summary>
        /// Passed unchanged as the int duration argument of SetFreqScanSine, so it must keep its
        /// int type to match the native signature.
        /// </summary>
        public const int DefaultScanSineDuration = 30;
        #region EEG200 FUNCTIONS

        // Application version
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        public static extern string GetSDKVersion();

        // Register CB function of connection status change
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern void RegistConnectCB(IntPtr cb);

        // Init procedure
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool InitSEEG();

        // Really EEG100E device?
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool IsEEG100E();

        // Reset settings and status
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern void ResetSEEG();

        // Close device
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CloseSEEG();

        // Get USB port name
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetUSBPort();

        // Get serial number
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        public static extern string GetSerialNo();

        // Get HW infotmation
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetHWInfo();

        // Get FW version
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetFWVersion();

        // Get HW version
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetHWVersion();

        // Register CB function of time-amplitude report from FW
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern void RegisterTimeAmpCB(IntPtr cb);

        // Set output waveform type
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetOutputFunc(OutputFunction func);

        // Get output waveform type
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern OutputFunction GetOutputFunc();

        // Set output amplitude
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetAmplitude(double amp);

        // Get output amplitude
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern double GetAmplitude();

        // Set output frequency
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetFrequency(double freq);

        // Get output frequency
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern double GetFrequency();

        // Set DC offset settings
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetDCOffset(int setting);

        // Get DC offset settings
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetDCOffset();

        // Set running with variable DC offset?
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetDCOffsetVariableMode(bool OnOff);

        // Get running with variable DC offset?
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool GetDCOffsetVariableMode();

        // Set oulse width of square wave output
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetPulseWidth(double width);

        // Get oulse width of square wave output
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern double GetPulseWidth();

        // Set LEAD-DISCONNECT-DETECT input impedance?
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetInputImpedanceMode(bool OnOff);

        // GET LEAD-DISCONNECT-DETECT input impedance?
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool GetInputImpedanceMode();

        // Set output lead
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetOutputLead(OutputLead_E lead, bool OnOff);

        // Is output lead set?
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool GetOutputLead(OutputLead_E lead);

        // Register CB function of frequency sweep type change
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern void RegisterSyncFreqCB(IntPtr cb);

        // Set baseline reset test settings
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetBaselineResetTest(BaselineReset_E mode);

        // Get baseline reset test settings
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern BaselineReset_E GetBaselineResetTest();

        // Register CB function of basic sync function change
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern void RegisterSyncMainFuncCB(IntPtr cb);

        // Set frequency sweep scan parameters
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetFreqScanSine(bool OnOff, double startFreq, double stopFreq, int duration);

        // Get frequency sweep scan settings
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool GetFreqScanSine();

        /// <summary>
        /// Get frequency sweep scan start frequency. Unlike the bool getters here, the double and
        /// int results need no MarshalAs because they marshal by value unchanged.
        /// </summary>
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern double GetFreqScanSineStartFreq();

        // Get frequency sweep scan stop frequency
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern double GetFreqScanSineStopFreq();

        // Get frequency sweep scan duration
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetFreqScanSineDuration();

        #region EEG SIMULATOR FUNCTIONS

        // Load EEG data stream from a TXT file
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int LoadEEGtxt(string file);

        // Load EEG data stream from a BIN file
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int LoadEEGbin(string file);

        // Load EEG data stream from a EDF file
        [DllImport(dllname, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public static extern int LoadEEGedf(string file, int signalIdx);

        #endregion EEG SIMULATOR FUNCTIONS

        #endregion EEG200 FUNCTIONS
    }
}
