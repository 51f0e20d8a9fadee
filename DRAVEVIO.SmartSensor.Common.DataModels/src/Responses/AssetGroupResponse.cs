namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Asset group as returned by the server.
    /// </summary>
    public class AssetGroupResponse
    {
        /// <summary>
        /// Gets or sets Asset Group ID property.
        /// </summary>
        public int AssetGroupID { get; set; }

        /// <summary>
        /// Gets or sets Asset Group Name property.
        /// </summary>
        public string AssetGroupName { get; set; }

        /// <summary>
        /// Gets or sets Asset count property.
        /// </summary>
        public int AssetCount { get; set; }

        /// <summary>
        /// Gets or sets Asset Group Parent ID property.
        /// </summary>
        public int AssetGroupParentID { get; set; }

        /// <summary>
        /// Gets or sets Asset Group Parent Name property.
        /// </summary>
        public string AssetGroupParentName { get; set; }

        /// <summary>
        /// Owning organization; may be null.
        /// </summary>
        public UserOrganizationResponse Organization { get; set; }
    }
}
