namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    /// <summary>
    /// Subtypes of the self-test request.
    /// </summary>
    internal enum Operation : byte
    {
        Reset = 0,
        SelfTestInit = 1,
        SelfTestGet = 2
    }
}
