/*
 * Demonstrates the SEEG_SDK driver from the console. It registers four callbacks, connects, and
 * prints the device identity. It then sets a square waveform, the output leads and impedance mode,
 * tries the baseline reset test, and switches a sine sweep on and off. Files named on the command
 * line are loaded by extension before the driver is reset and closed. The callbacks print as the
 * driver reports changes, and the time-amplitude callback tallies into the static counters that
 * are printed after the waveform settings.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using static GarteZa.SEEG_SDK;

namespace GarteZa
{
    // Drives the simulator through SEEG_SDK, printing each result
    class Program
    {
        // Callbacks kept here so they are not collected while the driver holds them
        static ConnectCB connectCB = connected => Console.WriteLine($"Connected: {connected}");
        static SyncFreqCB freqCB = freq => Console.WriteLine($"Frequency: {freq} Hz");
        static SyncMainFuncCB mainFuncCB = func => Console.WriteLine($"Main function: {func}");
        /// <summary>
        /// Keeps a count and a running maximum of the reported amplitudes; because peak starts at
        /// 0, it stays 0 if every reported amplitude is negative.
        /// </summary>
        static TimeAmpCB timeAmpCB = (time, amp) => { reports++; peak = Math.Max(peak, amp); };
        static int reports;
        static double peak;

        // Runs each part of the SDK in order, then loads the files named on the command line
        static void Main(string[] args)
        {
            // Registration comes before InitSEEG so that the connect callback sees the connection
            // being made.
            RegistConnectCB(Marshal.GetFunctionPointerForDelegate(connectCB));
            RegisterSyncFreqCB(Marshal.GetFunctionPointerForDelegate(freqCB));
            RegisterSyncMainFuncCB(Marshal.GetFunctionPointerForDelegate(mainFuncCB));
            RegisterTimeAmpCB(Marshal.GetFunctionPointerForDelegate(timeAmpCB));
            // On failure the program returns without calling CloseSEEG.
            if (!InitSEEG())
            {
                Console.WriteLine("InitSEEG failed");
                return;
            }
            // The USB port, hardware info and firmware and hardware versions come back as pointers
            // and are read as ANSI strings.
            Console.WriteLine($"SDK {GetSDKVersion()}, EEG100E: {IsEEG100E()}, USB port: {Marshal.PtrToStringAnsi(GetUSBPort())}");
            Console.WriteLine($"Serial: {GetSerialNo()}, HW info: {Marshal.PtrToStringAnsi(GetHWInfo())}");
            Console.WriteLine($"FW: {Marshal.PtrToStringAnsi(GetFWVersion())}, HW: {Marshal.PtrToStringAnsi(GetHWVersion())}");

            SetOutputFunc(OutputFunction.Output_Square);
            SetAmplitude(DefaultAmplitude);
            SetFrequency(DefaultFrequency);
            SetDCOffset(DefaultDCOffset);
            SetPulseWidth(DefaultPulseWidth);
            SetDCOffsetVariableMode(true);
            Console.WriteLine($"{GetOutputFunc()}: {GetAmplitude()} uV, {GetFrequency()} Hz, DC {GetDCOffset()} mV (variable: {GetDCOffsetVariableMode()}), pulse {GetPulseWidth()} ms");
            // Shows whatever reports the callback has gathered during the setters above.
            Console.WriteLine($"Time-amplitude reports: {reports}, peak {peak} uV");

            SetOutputLead(OutputLead_E.Lead_Ch2, true);
            SetInputImpedanceMode(false);
            Console.WriteLine($"Ch1 {GetOutputLead(OutputLead_E.Lead_Ch1)}, Ch2 {GetOutputLead(OutputLead_E.Lead_Ch2)}, Ch3 {GetOutputLead(OutputLead_E.Lead_Ch3)}, impedance mode {GetInputImpedanceMode()}");

            // The return code is printed so it can be compared with the same request on Sine
            // below.
            Console.WriteLine($"Baseline 60 Hz on Square: {SetBaselineResetTest(BaselineReset_E.Baseline_60Hz)}");
            SetOutputFunc(OutputFunction.Output_Sine);
            Console.WriteLine($"Baseline 60 Hz on Sine: {SetBaselineResetTest(BaselineReset_E.Baseline_60Hz)}, mode {GetBaselineResetTest()}");

            // Turning the sweep on and off raises main-function and frequency syncs, which the
            // callbacks print.
            SetFreqScanSine(true, DefaultScanSineStartFreq, DefaultScanSineStopFreq, DefaultScanSineDuration);
            Console.WriteLine($"Sweep {GetFreqScanSine()}: {GetFreqScanSineStartFreq()} to {GetFreqScanSineStopFreq()} Hz in {GetFreqScanSineDuration()}");
            SetFreqScanSine(false, DefaultScanSineStartFreq, DefaultScanSineStopFreq, DefaultScanSineDuration);

            for (int i = 0; i < args.Length; i++)
            {
                // Lowercasing lets ".TXT" match. Files with any other extension are skipped
                // silently.
                switch (Path.GetExtension(args[i]).ToLowerInvariant())
                {
                    case ".txt":
                        Console.WriteLine($"{args[i]}: {LoadEEGtxt(args[i])}");
                        break;
                    case ".bin":
                        Console.WriteLine($"{args[i]}: {LoadEEGbin(args[i])}");
                        break;
                    case ".edf":
                        // The argument after an EDF path gives the signal index, and 0 is used
                        // when it is absent or not a number. For example, "rec.edf 2" loads signal
                        // 2. The loop still visits "2" itself, which falls through the switch.
                        int.TryParse(i + 1 < args.Length ? args[i + 1] : "", out int signalIdx);
                        Console.WriteLine($"{args[i]} signal {signalIdx}: {LoadEEGedf(args[i], signalIdx)}");
                        break;
                }
            }

            ResetSEEG();
            CloseSEEG();
        }
    }
}
