/*
 * Runs the SDK authentication job and turns its end into a success or failure callback. The
 * failure callback also says whether a wrong passkey caused it. An AID generated during the job is
 * handled by the base class first and is then passed on to the callback.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class AuthenticationUseCase : SdkBaseUseCase<ISdkJob, AuthenticationUseCase.Parameter, AuthenticationUseCase.ICallback>, Sensors.Contracts.Jobs.Authenticate.ICallback
    {
        /// <summary>
        /// Set only by OnAuthError when the passkey prompt is suppressed, and reset at the start of
        /// every execution.
        /// </summary>
        private bool _wrongPasskey;

        protected override async Task ExecuteUseCaseAsync()
        {
            _wrongPasskey = false;
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            // Failures raised by the base class are never flagged as a wrong passkey.
            Callback?.OnAuthenticationFail(false, error);
        }

        /// <summary>
        /// With ShowEnterPasskeyIfFails true (the default), the base class handles the auth error.
        /// Otherwise the job is cancelled and the flag is set, so a failure reported afterwards
        /// through OnJobEnd carries wrongPasskey = true.
        /// </summary>
        protected override void OnAuthError()
        {
            if (Parameters.ShowEnterPasskeyIfFails)
            {
                base.OnAuthError();
            }
            else
            {
                _wrongPasskey = true;
                SdkJob.CancelAsync();
            }
        }

        protected override void OnAidGenerated(string aid)
        {
            base.OnAidGenerated(aid);
            Callback?.OnAidGenerated(aid);
        }

        public void OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
                Callback?.OnAuthenticationSuccess();
            else
                Callback?.OnAuthenticationFail(_wrongPasskey, message);
        }

        public class Parameter : Sensors.Contracts.Jobs.Authenticate.Parameter
        {
            public bool ShowEnterPasskeyIfFails { get; set; } = true;
        }

        public interface ICallback
        {
            void OnAuthenticationSuccess();
            void OnAuthenticationFail(bool wrongPasskey, string message);
            void OnAidGenerated(string aid);
        }
    }
}
