/*
 * Picture kinds to request: Both is 0, and each Restrict name is an alias equal to Asset (1) or
 * Nameplate (2).
 */
namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public enum RequestedPictureTypes
    {
        Both,
        Asset,
        Nameplate,
        RestrictToAssetTypePictureOnly = Asset,
        RestrictToNameplateTypePictureOnly = Nameplate
    }
}
