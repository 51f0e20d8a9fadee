namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Type of users registration i.e. Self Registration
    /// </summary>
    public enum UserRegistrationType
    {
        /// <summary>
        /// Not specified type
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// User register's account.
        /// </summary>
        SelfRegisteredUser,

        /// <summary>
        /// The placeholder
        /// </summary>
        ManagedExternalUser,

        /// <summary>
        /// Members after Undefined count on from zero: SelfRegisteredUser 1, ManagedExternalUser 2,
        /// Internal 3, External 4; inserting one shifts the rest.
        /// </summary>
        Internal,

        /// <summary>
        /// The placeholder
        /// </summary>
        External
    }
}
