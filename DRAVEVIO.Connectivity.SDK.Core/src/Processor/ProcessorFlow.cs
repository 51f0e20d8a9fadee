using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Processor
{
    /// <summary>
    /// Runs steps in order. Without a handler the first failed step ends the flow with its
    /// exception; with one, each failed step is handed to it and the later steps still run.
    /// </summary>
    public class ProcessorFlow
    {
        private readonly IReadOnlyList<IFlowTask> _tasks;

        private ProcessorFlow(IReadOnlyList<IFlowTask> tasks)
        {
            _tasks = tasks;
        }

        public static ProcessorFlow Create(params IFlowTask[] tasks) => new ProcessorFlow(tasks);

        public Task InvokeAsync() => InvokeAsync(null);

        public async Task InvokeAsync(Action<string, Exception> onStepFail)
        {
            foreach (var task in _tasks)
            {
                try
                {
                    await task.InvokeAsync();
                }
                catch (Exception ex) when (onStepFail != null)
                {
                    onStepFail(task.Key, ex);
                }
            }
        }
    }
}
