/*
 * Opens the add-plant page when device location is switched on and location permission is granted.
 * It resolves to the unique id of the plant that page reports as added. If the location service is
 * disabled, a message is shown and the result is null. If permission is denied, the result is null
 * and no message is shown.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Plant
{
    public class GoToAddPlantUseCase : IUseCase<object, string, object>
    {
        private readonly INavigationManager _navigation;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly IPlatformFeatures _platformFeatures;

        public GoToAddPlantUseCase(INavigationManager navigation, IPopupManager popup, ILocalization localization, IPlatformFeatures platformFeatures)
        {
            _navigation = navigation;
            _popup = popup;
            _localization = localization;
            _platformFeatures = platformFeatures;
        }

        public async Task<string> ExecuteAsync(object parameter = null, object callback = null)
        {
            if (_platformFeatures.IsLocationActive())
            {
                if (await PermissionUtils.CheckPermissionAsync(PermissionType.Location))
                {
                    // Bridges the page's result callback into the awaited task, so ExecuteAsync
                    // finishes when the page reports back, not when navigation completes.
                    var tcs = new TaskCompletionSource<string>();

                    await _navigation.GoPageAsync<IAddPlantPage>(new AddPlantParameters(), (r) =>
                    {
                        // Only an AddPlantParameters result completes the task, and TrySetResult
                        // ignores any later result instead of throwing.
                        if (r is AddPlantParameters addPlantParameters)
                        {
                            tcs.TrySetResult(addPlantParameters.AddedPlantUniqueId);
                        }
                    });

                    return await tcs.Task;
                }
            }
            else
            {
                await _popup.ShowMessageAsync(_localization.GetString("Title_LocationOff"), _localization.GetString("Text_LocationDisabled"));
            }

            return null;
        }

        public void Stop()
        {
        }
    }
}
