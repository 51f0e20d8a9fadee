/*
 * Mounting kinds 0 to 4; the last two pair foot mount with flange or face mount.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum AssetMountingType
    {
        FootMount = 0,
        FlangeMount = 1,
        FaceMount = 2,
        FootMountFlangeMount = 3,
        FootMountFaceMount = 4
    }
}
