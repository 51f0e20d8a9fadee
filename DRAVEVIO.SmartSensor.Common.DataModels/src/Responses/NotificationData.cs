using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using Newtonsoft.Json;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Represents the notification model used for the FCM.
    /// </summary>
    public class NotificationData
    {
        /// <summary>
        /// These explicit lowercase names set the keys this model writes and reads.
        /// </summary>
        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// The message text travels under the key "body", not "message".
        /// </summary>
        [JsonProperty("body")]
        public string Message { get; set; }

        /// <summary>
        /// The type alone decides IsSilentlyProcessable below.
        /// </summary>
        [JsonProperty("type")]
        public NotificationType Type { get; set; }

        [JsonProperty("userID")]
        public int UserId { get; set; }

        [JsonProperty("assetID")]
        public int AssetId { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is silently processable. 
        /// <para>true: The app will not display any notification to the user.</para>
        /// <para>false: The app will display a notification to the user and once it is clicked the required view will let the user perform the needed action.</para>
        /// </summary>
        public bool IsSilentlyProcessable => Type.IsSilentlyProcessable();
    }
}
