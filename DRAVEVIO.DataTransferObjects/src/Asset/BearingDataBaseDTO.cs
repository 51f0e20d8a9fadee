/*
 * Shared bearing geometry: mean roller and pitch diameters, contact angle, roller count, and outer
 * diameter, inner diameter and width as floats.
 */
namespace DRAVEVIO.DataTransferObjects.Asset
{
    public abstract class BearingDataBaseDTO : BaseDTO
    {
        public float meanRollerDiameter { get; set; }
        public float pitchDiameter { get; set; }
        public float contactAngle { get; set; }
        public int numberOfRollers { get; set; }
        public float bearingOuterDiameter { get; set; }
        public float bearingInnerDiameter { get; set; }
        public float bearingWidth { get; set; }
    }

}
