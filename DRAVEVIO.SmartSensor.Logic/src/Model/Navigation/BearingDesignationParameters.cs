using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Model.Navigation
{
    /// <summary>
    /// Opens the bearing designation wizard for one bearing number item of the nameplate.
    /// </summary>
    public class BearingDesignationParameters
    {
        public string NameplateTitle { get; set; }

        public NameplateModel BearingNameplateItem { get; set; }
    }
}
