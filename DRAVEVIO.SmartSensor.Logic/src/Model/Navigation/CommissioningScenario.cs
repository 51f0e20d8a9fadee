/*
 * Commissioning and asset-editing flows, used as the Key type by scenarios such as
 * ISetAssetInfoScenario and ISetAssetMountingScenario.
 */
namespace DRAVEVIO.SmartSensor.Logic.Model.Navigation
{
    public enum CommissioningScenario
    {
        AddAsset,
        CommissionGateway,
        EditAssetInfo,
        EditMountingInfo,
        EditNameplateInfo,
        EditAdditionalInfo,

        EditRegreasing,

        ConfigureOilChange,
        ReplaceCartridge
    }
}
