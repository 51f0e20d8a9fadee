/*
 * Raw data collection parameter keys, coded 0 to 17. This enum has no converter attribute, so by
 * default Newtonsoft.Json writes these values as integers.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum RawDataParameterType
    {
        SamplingRate = 0,
        SampleCount = 1,
        Range = 2,
        Boost = 3,
        Channels = 4,
        Dither = 5,
        Gain = 6,
        PreDiv = 7,
        SNR = 8,
        StartTime = 9,
        HwSync = 10,
        BatteryRead = 11,
        OverSamplingInterval = 12,
        DecimationRate = 13,
        CicStages = 14,
        FilterOrder = 15,
        CutoffFrequency = 16,
        PdmClk = 17
    }
}
