/*
 * Adds keyed scenarios to a composite page view model. Each scenario receives this view model when
 * the object is built. SetCurrentScenario stores a key, and GetScenario returns the first scenario
 * whose Key equals that key, or default when none match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Base
{
    public abstract class CompositePageBaseViewModel<TScenarioKey, TScenario> : CompositePageBaseViewModel
        where TScenario : IViewModelScenario<TScenarioKey>
    {
        private readonly List<TScenario> _scenarios;

        private TScenarioKey _currentKey;

        public CompositePageBaseViewModel(IEnumerable<TScenario> scearios = null, IEnumerable<IViewModelComponent> modules = null) : base(modules)
        {
            // Each scenario is linked before the list is copied, so the sequence is enumerated
            // twice.
            scearios?.Foreach(p => p.SetViewModel(this));
            _scenarios = scearios?.ToList() ?? new List<TScenario>();   
        }

        protected void SetCurrentScenario(TScenarioKey key) => _currentKey = key;
        /// <summary>
        /// Calls Equals on the scenario's Key, so a scenario with a null Key throws here.
        /// </summary>
        protected TScenario GetScenario() => _scenarios.FirstOrDefault(p => p.Key.Equals(_currentKey));
    }
}
