namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    public static class UidUtils
    {
        /// <summary>
        /// The same owner and timestamp always give the same id, so a measurement mapped twice is not stored twice.
        /// </summary>
        public static string GenerateUid(string ownerUid, long timestamp) => $"{ownerUid}_{timestamp}";
    }
}
