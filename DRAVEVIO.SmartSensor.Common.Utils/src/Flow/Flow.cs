using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.Utils.Flow
{
    /// <summary>
    /// Runs FlowTasks one after another. A step whose condition is false is skipped; after a
    /// failure only the steps marked RunEvenIfFlowFails run, then the fail handler gets the reason.
    /// </summary>
    public class Flow
    {
        private readonly List<FlowTask> _tasks;
        private int _index = -1;
        private Action _onSuccess;
        private Action<object> _onFail;
        private object _failReason;
        private FlowTask _failedTask;

        private Flow(IEnumerable<FlowTask> tasks)
        {
            _tasks = tasks.ToList();
        }

        public bool IsFailed { get; private set; }

        /// <summary>
        /// Once the flow has ended after a failure, the step that failed, as its fail handler reads it.
        /// </summary>
        public FlowTask CurrentTask => _index >= 0 && _index < _tasks.Count ? _tasks[_index] : _failedTask;

        public static Flow CreateFlow(params FlowTask[] tasks) => new Flow(tasks);

        public void Start(Action onSuccess, Action<object> onFail)
        {
            _onSuccess = onSuccess;
            _onFail = onFail;
            _index = -1;
            IsFailed = false;
            _failReason = null;
            _failedTask = null;
            MoveNext();
        }

        public void Next()
        {
            CurrentTask?.EndAction?.Invoke();
            MoveNext();
        }

        public void Fail(object reason = null)
        {
            if (CurrentTask?.IsOptional == true && !IsFailed)
            {
                MoveNext();
                return;
            }
            if (!IsFailed)
            {
                IsFailed = true;
                _failReason = reason;
                _failedTask = CurrentTask;
            }
            MoveNext();
        }

        public void Retry() => CurrentTask?.Action();

        /// <summary>
        /// Ends the flow at once as a success; the remaining steps do not run.
        /// </summary>
        public void End()
        {
            _index = _tasks.Count;
            _onSuccess?.Invoke();
        }

        private async void MoveNext()
        {
            while (++_index < _tasks.Count)
            {
                var task = _tasks[_index];
                if ((!IsFailed || task.RunsEvenIfFlowFails) && await task.ShouldExecuteAsync())
                {
                    task.Action();
                    return;
                }
            }
            if (_index == _tasks.Count)
            {
                if (IsFailed)
                    _onFail?.Invoke(_failReason);
                else
                    _onSuccess?.Invoke();
            }
        }
    }
}
