using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Common.Utils.Flow
{
    /// <summary>
    /// One step of a Flow: the action starts the step, which ends when the action's code calls
    /// Flow.Next, Fail, Retry or End.
    /// </summary>
    public class FlowTask
    {
        private Func<Task<bool>> _condition = () => Task.FromResult(true);

        private FlowTask(Action action)
        {
            Action = action;
        }

        internal Action Action { get; }

        internal Action EndAction { get; private set; }

        /// <summary>
        /// The name of the method that starts the step.
        /// </summary>
        public string Key => Action.Method.Name;

        public bool IsOptional { get; private set; }

        internal bool RunsEvenIfFlowFails { get; private set; }

        public static FlowTask New(Action action) => new FlowTask(action);

        public FlowTask ExecuteIf(Func<bool> condition)
        {
            _condition = () => Task.FromResult(condition());
            return this;
        }

        public FlowTask ExecuteIf(Func<Task<bool>> condition)
        {
            _condition = condition;
            return this;
        }

        /// <summary>
        /// A failure of an optional step skips it instead of failing the flow.
        /// </summary>
        public FlowTask Optional()
        {
            IsOptional = true;
            return this;
        }

        public FlowTask RunEvenIfFlowFails()
        {
            RunsEvenIfFlowFails = true;
            return this;
        }

        /// <summary>
        /// Runs when the step has finished with Next.
        /// </summary>
        public FlowTask OnEnd(Action action)
        {
            EndAction = action;
            return this;
        }

        internal Task<bool> ShouldExecuteAsync() => _condition();
    }
}
