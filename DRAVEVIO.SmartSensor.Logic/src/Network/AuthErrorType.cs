/*
 * Authentication failure kinds: a cancelled authentication, an internal server error, or an
 * unknown error.
 */
namespace DRAVEVIO.SmartSensor.Logic.Network
{
    public enum AuthErrorType
    {
        AuthCanceled,
        InternalServerError,
        UnknownError
    }
}
