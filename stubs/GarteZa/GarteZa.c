/* Stand-in for GarteZa.dll, the EEG simulator's driver: no device, the state lives in statics. */
#include <iconv.h>
#include <math.h>
#include <stdbool.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { Off, Sine, Triangle, Square };
static bool connected, dcVariable, impedance, leads[9], scanOn;
static int func, dcOffset, baseline, scanDuration;
static double amplitude, frequency, pulseWidth, scanStart, scanStop;
static void (*connectCB)(bool), (*timeAmpCB)(double, double), (*freqCB)(double), (*mainFuncCB)(int);

void ResetSEEG(void)
{
    func = Off, amplitude = 100, frequency = 10, dcOffset = 0, dcVariable = false, pulseWidth = 100;
    impedance = true, memset(leads, 0, sizeof leads), leads[0] = true, baseline = Off;
    scanOn = false, scanStart = 0.5, scanStop = 150, scanDuration = 30;
}

/* One period of the output, in uV, to the time-amplitude callback */
static void Report(void)
{
    for (double t = 0; timeAmpCB && t * frequency < 1; t += 0.006)
    {
        double p = fmod(t * frequency, 1), shape = func == Sine ? sin(2 * M_PI * p)
            : func == Triangle ? 4 * fabs(p - 0.5) - 1 : func == Square ? (t * 1000 < pulseWidth ? 1 : -1) : 0;
        timeAmpCB(t, amplitude * shape + dcOffset * 1000);
    }
}

#define SET(name, type, var, report) int name(type v) { if (!connected) return -1; var = v; if (report) Report(); return 0; }
#define GET(name, type, var) type name(void) { return var; }
#define REGISTER(name, var) void name(void *cb) { *(void **)&var = cb; }

char *GetSDKVersion(void) { return strdup("1.0.0 (stand-in)"); }
char *GetSerialNo(void) { return strdup("SIM-000001"); }
const char *GetUSBPort(void) { return "stand-in"; }
const char *GetHWInfo(void) { return "EEG simulator stand-in"; }
const char *GetFWVersion(void) { return "1.0"; }
const char *GetHWVersion(void) { return "1.0"; }
bool IsEEG100E(void) { return false; }
REGISTER(RegistConnectCB, connectCB)
REGISTER(RegisterTimeAmpCB, timeAmpCB)
REGISTER(RegisterSyncFreqCB, freqCB)
REGISTER(RegisterSyncMainFuncCB, mainFuncCB)

bool InitSEEG(void)
{
    ResetSEEG();
    connected = true;
    if (connectCB) connectCB(true);
    return true;
}

void CloseSEEG(void)
{
    connected = false;
    if (connectCB) connectCB(false);
}

SET(SetOutputFunc, int, func, 1)
GET(GetOutputFunc, int, func)
SET(SetAmplitude, double, amplitude, 1)
GET(GetAmplitude, double, amplitude)
SET(SetFrequency, double, frequency, 1)
GET(GetFrequency, double, frequency)
SET(SetDCOffset, int, dcOffset, 1)
GET(GetDCOffset, int, dcOffset)
SET(SetDCOffsetVariableMode, int, dcVariable, 0)
GET(GetDCOffsetVariableMode, bool, dcVariable)
SET(SetPulseWidth, double, pulseWidth, 1)
GET(GetPulseWidth, double, pulseWidth)
SET(SetInputImpedanceMode, int, impedance, 0)
GET(GetInputImpedanceMode, bool, impedance)
GET(GetBaselineResetTest, int, baseline)
GET(GetFreqScanSine, bool, scanOn)
GET(GetFreqScanSineStartFreq, double, scanStart)
GET(GetFreqScanSineStopFreq, double, scanStop)
GET(GetFreqScanSineDuration, int, scanDuration)

int SetOutputLead(int lead, int on)
{
    if (!connected) return -1;
    leads[lead] = on;
    return 0;
}

bool GetOutputLead(int lead) { return leads[lead]; }

int SetBaselineResetTest(int mode)
{
    static const double hz[] = { 0, 50, 60, 80, 100 };
    if (!connected) return -1;
    if (mode != Off && func != Sine) return -2;
    baseline = mode;
    if (mode != Off && freqCB) freqCB(hz[mode]);
    return 0;
}

int SetFreqScanSine(int on, double start, double stop, int duration)
{
    if (!connected) return -1;
    scanOn = on, scanStart = start, scanStop = stop, scanDuration = duration, func = on ? Sine : Off;
    if (mainFuncCB) mainFuncCB(func);
    if (on && freqCB) freqCB(start);
    return 0;
}

/* The loaders' file names come as UTF-16; fopen wants UTF-8 */
static FILE *Open(const uint16_t *file)
{
    char path[4096], *in = (char *)file, *out = path;
    size_t inLeft = 0, outLeft = sizeof path - 1;
    while (file[inLeft]) inLeft++;
    inLeft *= 2;
    iconv_t cd = iconv_open("UTF-8", "UTF-16LE");
    iconv(cd, &in, &inLeft, &out, &outLeft);
    iconv_close(cd);
    *out = 0;
    return fopen(path, "rb");
}

/* Sample rate, number of samples, then the samples; returns that number or a negative error */
static int Load(const uint16_t *file, bool binary)
{
    FILE *f = Open(file);
    if (!f) return -1;
    int32_t rate = 0, n = 0, i = 0, ok;
    float sample;
    double r = 0;
    if (binary) ok = fread(&rate, 4, 1, f) == 1, r = rate;
    else ok = fscanf(f, "%lf", &r) == 1;
    if (!ok || r <= 0) return fclose(f), -2;
    ok = binary ? fread(&n, 4, 1, f) == 1 : fscanf(f, "%d", &n) == 1;
    while (ok && i < n && (binary ? fread(&sample, 4, 1, f) : fscanf(f, "%f", &sample)) == 1) i++;
    fclose(f);
    return ok && n > 0 && i == n ? n : -3;
}

int LoadEEGtxt(const uint16_t *file) { return Load(file, false); }
int LoadEEGbin(const uint16_t *file) { return Load(file, true); }

/* The ASCII number in an EDF header field */
static int Field(const char *p, int len)
{
    char text[9] = { 0 };
    memcpy(text, p, len);
    return atoi(text);
}

/* Data records times samples per record of signal signalIdx */
int LoadEEGedf(const uint16_t *file, int signalIdx)
{
    FILE *f = Open(file);
    if (!f) return -1;
    char head[256], spr[8];
    int got = fread(head, 1, 256, f) == 256, signals = got ? Field(head + 252, 4) : 0;
    if (got && (signalIdx < 0 || signalIdx >= signals)) return fclose(f), -2;
    got = got && !fseek(f, 256 + 216 * signals + 8 * signalIdx, SEEK_SET) && fread(spr, 1, 8, f) == 8;
    fclose(f);
    return got ? Field(head + 236, 8) * Field(spr, 8) : -1;
}
