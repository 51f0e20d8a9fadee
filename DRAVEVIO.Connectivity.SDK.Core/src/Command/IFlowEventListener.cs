/*
 * Callbacks for a multi-step flow: progress events with optional data, a failed step reported by
 * its key, and a typed final result.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Command
{
    public interface IFlowEventListener
    {
        void OnEvent(FlowEventType eventType, object data = null);

        void OnStepFail(string stepKey, Exception exception);
    }

    public interface IFlowEventListener<TResult> : IFlowEventListener
    {
        void OnResult(TResult result);
    }
}
