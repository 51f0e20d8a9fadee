/*
 * Error kinds; AuthFailure shares Auth's value of 1, so the two compare equal.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums
{
	public enum SALTErrorType
	{
		InvalidResponse,
		Auth,
		NoCreditsGranted,
		OtaUpdate,
		AuthFailure = Auth,
	}
}
