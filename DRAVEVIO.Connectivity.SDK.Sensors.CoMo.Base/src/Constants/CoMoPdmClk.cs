namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    /// <summary>
    /// Each member's value is the byte sent to the sensor, so do not renumber the members.
    /// </summary>
    public enum CoMoPdmClk : byte
    {
        /* PDM_8_M_DIVIDER */ // PDM clock = 8000000Hz / 7 - 1142857 Hz
        Pdm32MDiv8 = 8,
        /* PDM_10_M_DIVIDER */ // PDM clock = 8000000Hz / 9 - 888888 Hz
        Pdm32MDiv10 = 10,
        /* PDM_11_M_DIVIDER */ // PDM clock = 8000000Hz / 10 - 800000 Hz
        Pdm32MDiv11 = 11,
        /* PDM_15_M_DIVIDER */ // PDM clock = 8000000Hz / 14 - 571428 Hz
        Pdm32MDiv15 = 15,
        /* PDM_16_M_DIVIDER */ // PDM clock = 8000000Hz / 15 - 533333 Hz
        Pdm32MDiv16 = 16,
        /* PDM_21_M_DIVIDER */ // PDM clock = 8000000Hz / 20 - 400000 Hz
        Pdm32MDiv21 = 21,
        /* PDM_23_M_DIVIDER */ // PDM clock = 8000000Hz / 22 - 363636 Hz
        Pdm32MDiv23 = 23,
        /* PDM_30_M_DIVIDER */ // PDM clock = 8000000Hz / 29 - 275862.07 Hz
        Pdm32MDiv30 = 30,
        /* PDM_31_M_DIVIDER */ // PDM clock = 8000000Hz / 30 - 266666 Hz
        Pdm32MDiv31 = 31,
        /* PDM_32_M_DIVIDER */ 
        Pdm32MDiv32 = 32,
        /* PDM_42_M_DIVIDER */ // PDM clock = 8000000Hz / 41  - 195121.95 Hz
        Pdm32MDiv42 = 42,
        /* PDM_63_M_DIVIDER */ // PDM clock = 8000000Hz / 64 - 125000 Hz
        Pdm32MDiv63 = 63,
        /* PDM_125_M_DIVIDER (Default) */ // PDM clock = 8000000Hz / 126 - 63492 Hz
        Pdm32MDiv125 = 125,
    }
}
