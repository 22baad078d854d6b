/*
 * Checks the SDK through xUnit tests against the connected driver. xUnit builds a fresh instance
 * for each test, so the constructor re-registers the callbacks, reconnects and empties the shared
 * log before every test. Each test then drives setters and compares getters, return codes or the
 * ordered callback log with expected values. The loader tests write small TXT, BIN and EDF files
 * into a per-instance temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;
using static GarteZa.SEEG_SDK;

namespace GarteZa
{
    // One class, so the tests never share the driver's state in parallel
    public class SEEG_SDK_Tests
    {
        // What the callbacks got, in order
        static readonly List<object> got = new List<object>();
        /// <summary>
        /// Values are logged boxed, so the expected lists must use the same types, such as 80.0 as
        /// a double and OutputFunction values as enums.
        /// </summary>
        static readonly ConnectCB connectCB = connected => got.Add(connected);
        static readonly SyncFreqCB freqCB = freq => got.Add(freq);
        static readonly SyncMainFuncCB mainFuncCB = func => got.Add(func);
        static readonly TimeAmpCB timeAmpCB = (time, amp) => got.Add(amp);

        // A folder for the test's files
        readonly string dir = Directory.CreateTempSubdirectory().FullName + "/";

        // Registers the callbacks and connects
        public SEEG_SDK_Tests()
        {
            RegistConnectCB(Marshal.GetFunctionPointerForDelegate(connectCB));
            RegisterSyncFreqCB(Marshal.GetFunctionPointerForDelegate(freqCB));
            RegisterSyncMainFuncCB(Marshal.GetFunctionPointerForDelegate(mainFuncCB));
            RegisterTimeAmpCB(Marshal.GetFunctionPointerForDelegate(timeAmpCB));
            Assert.True(InitSEEG());
            // Clearing after InitSEEG drops the connect report from the constructor, so each test
            // sees only its own callbacks.
            got.Clear();
        }

        // Connect callback, identity, Reset and Close
        [Fact]
        public void ConnectAndIdentify()
        {
            // Closing first makes the next InitSEEG report true again within this test's log.
            CloseSEEG();
            Assert.True(InitSEEG());
            Assert.False(IsEEG100E());
            Assert.NotEmpty(GetSDKVersion());
            Assert.NotEmpty(GetSerialNo());
            Assert.NotEmpty(Marshal.PtrToStringAnsi(GetHWInfo()));
            ResetSEEG();
            CloseSEEG();
            // The expected log reads false from the first close, true from InitSEEG and false from
            // the last close, so ResetSEEG adds no entry.
            Assert.Equal(new object[] { false, true, false }, got);
        }

        // Waveform settings read back
        [Fact]
        public void OutputSettingsReadBack()
        {
            Assert.Equal(DefaultAmplitude, GetAmplitude());
            Assert.Equal(0, SetOutputFunc(OutputFunction.Output_Square));
            SetFrequency(2.5);
            SetDCOffset(3);
            SetDCOffsetVariableMode(true);
            SetPulseWidth(40);
            Assert.Equal(OutputFunction.Output_Square, GetOutputFunc());
            // DC offset is compared as an int and pulse width as a double.
            Assert.Equal((2.5, 3, true, 40.0), (GetFrequency(), GetDCOffset(), GetDCOffsetVariableMode(), GetPulseWidth()));
        }

        // Leads and impedance mode read back
        [Fact]
        public void LeadsAndImpedanceMode()
        {
            SetOutputLead(OutputLead_E.Lead_Ch9, true);
            SetInputImpedanceMode(false);
            Assert.True(GetOutputLead(OutputLead_E.Lead_Ch9));
            // Ch8 stays off, so setting Ch9 affects only that lead.
            Assert.False(GetOutputLead(OutputLead_E.Lead_Ch8));
            Assert.False(GetInputImpedanceMode());
        }

        // Baseline reset test reports its frequency
        [Fact]
        public void BaselineResetTestSyncsFrequency()
        {
            SetOutputFunc(OutputFunction.Output_Sine);
            // Clearing after the Sine switch leaves only the sync caused by the baseline test.
            got.Clear();
            Assert.Equal(0, SetBaselineResetTest(BaselineReset_E.Baseline_80Hz));
            Assert.Equal(new object[] { 80.0 }, got);
            Assert.Equal(BaselineReset_E.Baseline_80Hz, GetBaselineResetTest());
        }

        // Sweep reports its function and start frequency
        [Fact]
        public void SineSweepSyncsFunctionAndFrequency()
        {
            SetFreqScanSine(true, 2, 40, 12);
            Assert.Equal((true, 2.0, 40.0, 12), (GetFreqScanSine(), GetFreqScanSineStartFreq(), GetFreqScanSineStopFreq(), GetFreqScanSineDuration()));
            SetFreqScanSine(false, 2, 40, 12);
            // Switching on logs Sine and the 2 Hz start frequency. Switching off logs Off.
            Assert.Equal(new object[] { OutputFunction.Output_Sine, 2.0, OutputFunction.Output_Off }, got);
        }

        // Time-amplitude reports: one period in 6 ms steps
        [Fact]
        public void TimeAmplitudeReportsOnePeriod()
        {
            SetOutputFunc(OutputFunction.Output_Sine);
            got.Clear();
            SetAmplitude(50);
            Assert.InRange(got.Count, 16, 18);
            // Reports are sampled, so the peak may fall short of the amplitude of 50.
            Assert.InRange(got.Cast<double>().Max(), 45, 50);
        }

        // Each loader counts the samples
        [Fact]
        public void LoadersCountSamples()
        {
            File.WriteAllText(dir + "a.txt", "250\n3\n1\n-2.5\n3\n");
            File.WriteAllBytes(dir + "a.bin", [250, 0, 0, 0, 2, 0, 0, 0, 0, 0, 128, 63, 0, 0, 0, 64]);
            // EDF header: 236 pad chars, 10 records, a 1 s duration and 2 signals, then 432 chars
            // of per-signal fields and the samples per record (256 and 128). Signal 1 therefore
            // yields 10 × 128 = 1280.
            File.WriteAllText(dir + "a.edf", $"{"",236}{"10",-8}{"1",-8}{"2",-4}{"",432}{"256",-8}{"128",-8}{"",64}");
            Assert.Equal((3, 2, 1280), (LoadEEGtxt(dir + "a.txt"), LoadEEGbin(dir + "a.bin"), LoadEEGedf(dir + "a.edf", 1)));
            // With two signals, index 2 is out of range and gives -2.
            Assert.Equal(-2, LoadEEGedf(dir + "a.edf", 2));
        }

        // Setter errors
        [Fact]
        public void SettersRefuseWhenDisconnectedOrNotSine()
        {
            // Baseline test returns -2 here, and any setter returns -1 after CloseSEEG.
            Assert.Equal(-2, SetBaselineResetTest(BaselineReset_E.Baseline_50Hz));
            CloseSEEG();
            Assert.Equal(-1, SetAmplitude(1));
        }

        // TXT loader errors
        [Fact]
        public void LoadersReportBadFiles()
        {
            File.WriteAllText(dir + "rate.txt", "x\n3\n");
            File.WriteAllText(dir + "short.txt", "250\n3\n1\n2\n");
            Assert.Equal(-1, LoadEEGtxt(dir + "none.txt"));
            Assert.Equal(-2, LoadEEGtxt(dir + "rate.txt"));
            // Codes are -1 for a missing file, -2 for a rate that is not a number and -3 when
            // three values are declared but two are given.
            Assert.Equal(-3, LoadEEGtxt(dir + "short.txt"));
        }
    }
}
