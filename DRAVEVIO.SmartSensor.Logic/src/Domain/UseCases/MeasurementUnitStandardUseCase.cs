/*
 * Sends the chosen measurement unit standard to the user profile API through the shared API
 * invoker, then reports the result through an optional callback. Nothing is stored locally, and
 * Stop does nothing.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
	public class MeasurementUnitStandardUseCase : IUseCase<MeasurementUnitStandard, MeasurementUnitStandardUseCase.ICallback>
	{
		private readonly IApiInvoker _apiInvoker;

		public MeasurementUnitStandardUseCase(IApiInvoker apiInvoker)
		{
			this._apiInvoker = apiInvoker;
		}
		
		/// <summary>
		/// If the callback is null, the request still runs but its outcome is dropped.
		/// </summary>
		public async Task ExecuteAsync(MeasurementUnitStandard input, ICallback callback = null)
		{
			
			await _apiInvoker.InvokeAsync(UserProfileApi.SetPreferredUnitStandard(input)
				.OnSuccess(response =>
				{
					callback?.OnSaveUserProfileSuccess();
				})
				.OnFailure(apiError =>
				{
					callback?.OnSaveUserProfileFail(apiError);
				})
			);
		}

		public void Stop()
		{
		}

		public interface ICallback
		{
			void OnSaveUserProfileSuccess();
			void OnSaveUserProfileFail(ApiError apiError);
		}
	}
}
