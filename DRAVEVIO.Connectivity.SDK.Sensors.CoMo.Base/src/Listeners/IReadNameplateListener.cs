namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IReadNameplateListener<TNameplate> : ICoMoProcessorListener
    {
        void OnNameplateRead(TNameplate nameplate);

        /// <summary>
        /// Is invoked with an empty nameplate when the sensor has none set.
        /// </summary>
        void OnNoNameplateSet(TNameplate nameplate);
    }
}
