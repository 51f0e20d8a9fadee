namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Application type supported in cloud
    /// </summary>
    public enum ApplicationType
    {
        /// <summary>
        /// No zero member, so default(ApplicationType) has no name.
        /// </summary>
        CommonSensor = 1,
        PowerTrain = 2
    }
}
