using System;

/// <summary>
/// Raw imports from visa32.dll. Every function returns a VISA status code, where negative values
/// are errors, and takes its out parameters as unmanaged pointers that the caller must allocate and
/// free.
/// </summary>
class Module {
    /// <summary>
    /// The desc buffer receives an ANSI text for status and must be large enough for the VISA
    /// description, which is at most 256 bytes.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("visa32.dll", EntryPoint = "viStatusDesc", CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int viStatusDesc(UInt32 sesn, int status, IntPtr desc);
    /// <summary>
    /// Fetches the next resource name from a list opened by viFindRsrc into desc; call it only
    /// retcnt minus one times.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("visa32.dll", EntryPoint = "viFindNext", CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int viFindNext(UInt32 findList, IntPtr desc);
    /// <summary>
    /// The findList handle written here must be released with viClose when enumeration ends.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("visa32.dll", EntryPoint = "viFindRsrc", CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int viFindRsrc(UInt32 sesn, string expr, IntPtr findList, IntPtr retcnt, IntPtr instrDesc);
    [System.Runtime.InteropServices.DllImport("visa32.dll", EntryPoint = "viClose", CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int viClose(UInt32 sesn);
    /// <summary>
    /// The resource-manager session written to session is needed for viFindRsrc and viStatusDesc,
    /// and is released with viClose.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("visa32.dll", EntryPoint = "viOpenDefaultRM", CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int viOpenDefaultRM(IntPtr session);
}

namespace Agilent.N5530S {
    /// <summary>
    /// This enumeration lists all the meaurement type.
    /// </summary>
    public enum MeasurementType {
        Frequency,
        AM,
        FM,
        PM,
        ModulationRate,
        ModulationDistortion,
        Power,
        RFTunedLevel,
        Invalid
    };

    /// <summary>
    /// Bits combine, so test each one with a mask, not with equality.
    /// </summary>
    [Flags]
    public enum EngineStatus : int {
        ZeroNeeded      = (1 << 0),     // need to zero power meter
        SACalNeeded     = (1 << 1),      // need to self-cal spectrum analyzer
        PMCalNeeded     = (1 << 2),      // need to self-cal power meter
        SACalFailed     = (1 << 3),      // spectrum analyzer self-cal failed
        PMCalFailed     = (1 << 4),      // power meter cal failed
        PMZeroFailed    = (1 << 5),      // power meter zeroing failed
        CalInProgress   = (1 << 6),      // calibration in progress
        SignalLevelLo   = (1 << 7),      // signal level is low
        SignalLevelHi   = (1 << 8),      // signal level is high
        FreqRefUnlocked = (1 << 9),      // frequency reference is unlocked
        Measuring       = (1 << 10),     // measurement in progress
        NoRerange       = (1 << 11),     // automatic re-range is OFF
        Rerange         = (1 << 12),     // out of signal range, need to re-range
        Range2          = (1 << 13),     // range 2 is selected
        RangeCalInProg  = (1 << 14),     // range 2 is calibrating
        Uncal           = (1 << 15),     // measurement is uncalibrated
        /// <summary>
        /// All sets every bit, including bits above the defined flags.
        /// </summary>
        All             = ~0,
        Clear           = 0
    };

    /// <summary>
    /// This enumeration lists all event type throwed by the measurement object.
    /// </summary>
    public enum MeasureEventArgs {
        MeasurementEngineReady,         //0
        MeasurementCompleted,           //1
        StatusChanged,                  //2
        NewAutoTuneFrequency,           //3
        ExceptionOccured,               //4
        ParameterChanged,               //5
        EngineIdle,                     //6
        MeasurementEngineDied          //7
    };

    public enum BatchMeasureKind {
        Start = 0,
        Stop = 1,
        Error = 2
    }

    public enum CalibrateEnum {
        SpectrumAnalyzer = 0,
        CalPowerMeter = 1, 
        ZeroPowerMeter = 2,
        All = 3
    }

    /// <summary>
    /// The values start at 1, so they can map directly to an instrument channel number, and zero is
    /// not a channel.
    /// </summary>
    public enum PowerMeterChannelEnum {
        ChannelA = 1,
        ChannelB = 2
    }

    /// <summary>
    /// Exception code numbers.
    /// </summary>
    // codes are unique
    public enum ExceptionCode {
        /// <summary>
        /// Zero means no valid code, which matches default(ExceptionCode).
        /// </summary>
        InvalidEx       = 0,    // invalid code
        AutoTuneEx      = 10,   // Auto-Tune error
        UnknownMeasEx   = 20,   // unknown measurement
        Opt123Ex        = 30,   // spectrum analyzer does not have option 123
        SignalLoEx      = 40,   // Signal Lo error
        SignalHiEx      = 50,   // Signal Hi error
        UnstableSignalEx= 60,   // signal is unstable
        EngineErrorEx   = 70,   // internal engine error
        TunedMeasUncalEx= 80,   // signal is in an uncalibrated range
        RerangeEx       = 90,   // error in rerange measurement
        AutoRangeEx     = 100,  // error in autorange measurement
        RestartAverageEx= 110,  // error in restarting averaging on vsa
        SingletonEx     = 210,  // there can only be 1 of these engine classes
        EngineDiedEx    = 220,  // measurement engine died
        FreqReferenceEx = 230,  // no frequency reference signal


        /// <summary>
        /// The jump to 240 leaves room in the engine range.
        /// </summary>
        InitializedEx   = 240,  // engine must be re-initialized
        PrevMeasureEx   = 250,  // there are previously made measurements
        /// <summary>
        /// The 400 range holds instrument model, firmware, availability and calibration checks for
        /// both analyzers and meters.
        /// </summary>
        PSAModelEx      = 410,  // instrument is not an PSA Series Spectrum Analyzer
        PSAFirmwareVerEx= 420,  // firmware version of PSA must be A.08.01 or greater
        PSAOptionEx     = 430,  // PXA requires option 123
        PMModelEx       = 440,  // instrument is not a 53xxA or 53xxB power meter
        PMFirmwareVerEx = 450,  // firmware versionm of power meter must be A.10.01 or greater
        PMInvalidInstrEx= 460,  // invalid instrument for operation "x"
        PSAAvailableEx  = 470,  // PSA is in use by someone else
        PMAvailableEx   = 480,  // power meter is in use by someone else
        PSACalEx        = 490,  // self calibration failed
        PMCalEx         = 500,  // pm calibration failed
        PSAFileReadEx   = 600,  // error reading files (calibration files, etc.)
        IEEEBlockEx     = 700,
        TimeOutEx       = 710,
        ScpiEx          = 720,
        ExecutingEx     = 800,
        CmdClassEx      = 810,
        VsaInitializeEx = 900,
        VsaStartEx = 910,
        VsaTimeOutEx =920,
        LPFilterEx = 930,
        HPFilterEx = 940
    };
}
