using DRAVEVIO.SmartSensor.Common.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Represents the response model for the user measurement unit preference.
    /// </summary>
    /// <seealso cref="DRAVEVIO.SmartSensor.Common.DataModels.Requests.UserMeasurementUnitRequest" />
    public class UserMeasurementUnitResponse : UserMeasurementUnitRequest
    {
        /// <summary>
        /// Gets or sets the name of the measurement unit group.
        /// </summary>
        /// <value>
        /// The name of the measurement unit group.
        /// </value>
        public string MeasurementUnitGroupName { get; set; }
    }
}
