namespace DRAVEVIO.SmartSensor.Logic.Model.Navigation
{
    /// <summary>
    /// Opens the add plant page, which hands it back to the closed callback with the new plant's id.
    /// </summary>
    public class AddPlantParameters
    {
        public string AddedPlantUniqueId { get; set; }
    }
}
