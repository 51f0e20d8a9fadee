namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// CalibrateThreshold comes before CompleteCalibration; both apply while stopped.
    /// </summary>
    public enum RunningStateStep
    {
        /// <summary>
        /// <para>measures the <see cref="StopTag.StopLevel"/> when the device is moving</para>
        /// <para>applies for: <see cref="RunningState.Stopped"/></para>
        /// </summary>
        CalibrateThreshold = 0,

        /// <summary>
        /// <para>a measurement is triggered</para>
        /// <para>applies for: <see cref="RunningState.Stopped"/></para>
        /// </summary>
        CompleteCalibration = 1
    }
}
