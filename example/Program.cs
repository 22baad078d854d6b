using System;
using System.IO;
using System.Runtime.InteropServices;

namespace GarteZa
{
    // Drives the simulator through SEEG_SDK, printing each result
    class Program
    {
        // Callbacks kept here so they are not collected while the driver holds them
        static ConnectCB connectCB = connected => Console.WriteLine($"Connected: {connected}");
        static SyncFreqCB freqCB = freq => Console.WriteLine($"Frequency: {freq} Hz");
        static SyncMainFuncCB mainFuncCB = func => Console.WriteLine($"Main function: {func}");
        static TimeAmpCB timeAmpCB = (time, amp) => { reports++; peak = Math.Max(peak, amp); };
        static int reports;
        static double peak;

        // Runs every job in order, then loads the files named on the command line
        static void Main(string[] args)
        {
            SEEG_SDK.RegistConnectCB(Marshal.GetFunctionPointerForDelegate(connectCB));
            SEEG_SDK.RegisterSyncFreqCB(Marshal.GetFunctionPointerForDelegate(freqCB));
            SEEG_SDK.RegisterSyncMainFuncCB(Marshal.GetFunctionPointerForDelegate(mainFuncCB));
            SEEG_SDK.RegisterTimeAmpCB(Marshal.GetFunctionPointerForDelegate(timeAmpCB));
            if (!SEEG_SDK.InitSEEG())
            {
                Console.WriteLine("InitSEEG failed");
                return;
            }
            Console.WriteLine($"SDK {SEEG_SDK.GetSDKVersion()}, EEG100E: {SEEG_SDK.IsEEG100E()}, USB port: {Marshal.PtrToStringAnsi(SEEG_SDK.GetUSBPort())}");
            Console.WriteLine($"Serial: {SEEG_SDK.GetSerialNo()}, HW info: {Marshal.PtrToStringAnsi(SEEG_SDK.GetHWInfo())}");
            Console.WriteLine($"FW: {Marshal.PtrToStringAnsi(SEEG_SDK.GetFWVersion())}, HW: {Marshal.PtrToStringAnsi(SEEG_SDK.GetHWVersion())}");

            SEEG_SDK.SetOutputFunc(OutputFunction.Output_Square);
            SEEG_SDK.SetAmplitude(SEEG_SDK.DefaultAmplitude);
            SEEG_SDK.SetFrequency(SEEG_SDK.DefaultFrequency);
            SEEG_SDK.SetDCOffset(SEEG_SDK.DefaultDCOffset);
            SEEG_SDK.SetPulseWidth(SEEG_SDK.DefaultPulseWidth);
            SEEG_SDK.SetDCOffsetVariableMode(true);
            Console.WriteLine($"{SEEG_SDK.GetOutputFunc()}: {SEEG_SDK.GetAmplitude()} uV, {SEEG_SDK.GetFrequency()} Hz, DC {SEEG_SDK.GetDCOffset()} mV (variable: {SEEG_SDK.GetDCOffsetVariableMode()}), pulse {SEEG_SDK.GetPulseWidth()} ms");
            Console.WriteLine($"Time-amplitude reports: {reports}, peak {peak} uV");

            SEEG_SDK.SetOutputLead(OutputLead_E.Lead_Ch2, true);
            SEEG_SDK.SetInputImpedanceMode(false);
            Console.WriteLine($"Ch1 {SEEG_SDK.GetOutputLead(OutputLead_E.Lead_Ch1)}, Ch2 {SEEG_SDK.GetOutputLead(OutputLead_E.Lead_Ch2)}, Ch3 {SEEG_SDK.GetOutputLead(OutputLead_E.Lead_Ch3)}, impedance mode {SEEG_SDK.GetInputImpedanceMode()}");

            Console.WriteLine($"Baseline 60 Hz on Square: {SEEG_SDK.SetBaselineResetTest(BaselineReset_E.Baseline_60Hz)}");
            SEEG_SDK.SetOutputFunc(OutputFunction.Output_Sine);
            Console.WriteLine($"Baseline 60 Hz on Sine: {SEEG_SDK.SetBaselineResetTest(BaselineReset_E.Baseline_60Hz)}, mode {SEEG_SDK.GetBaselineResetTest()}");

            SEEG_SDK.SetFreqScanSine(true, SEEG_SDK.DefaultScanSineStartFreq, SEEG_SDK.DefaultScanSineStopFreq, SEEG_SDK.DefaultScanSineDuration);
            Console.WriteLine($"Sweep {SEEG_SDK.GetFreqScanSine()}: {SEEG_SDK.GetFreqScanSineStartFreq()} to {SEEG_SDK.GetFreqScanSineStopFreq()} Hz in {SEEG_SDK.GetFreqScanSineDuration()}");
            SEEG_SDK.SetFreqScanSine(false, SEEG_SDK.DefaultScanSineStartFreq, SEEG_SDK.DefaultScanSineStopFreq, SEEG_SDK.DefaultScanSineDuration);

            for (int i = 0; i < args.Length; i++)
            {
                switch (Path.GetExtension(args[i]).ToLowerInvariant())
                {
                    case ".txt":
                        Console.WriteLine($"{args[i]}: {SEEG_SDK.LoadEEGtxt(args[i])}");
                        break;
                    case ".bin":
                        Console.WriteLine($"{args[i]}: {SEEG_SDK.LoadEEGbin(args[i])}");
                        break;
                    case ".edf":
                        int.TryParse(i + 1 < args.Length ? args[i + 1] : "", out int signalIdx);
                        Console.WriteLine($"{args[i]} signal {signalIdx}: {SEEG_SDK.LoadEEGedf(args[i], signalIdx)}");
                        break;
                }
            }

            SEEG_SDK.ResetSEEG();
            SEEG_SDK.CloseSEEG();
        }
    }
}
