/*
 * Forwards each page lifecycle call to a set of child page view models after the page's own
 * handling, so a page built from modules drives them as one unit. The constructor gives each
 * supplied component a reference to this page through SetViewModel, then keeps only the components
 * that are also PageBaseViewModel instances. Components of other types are wired up but get no
 * lifecycle calls. Subclasses look modules up by type with GetModule and GetModules.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Base
{
    public abstract class CompositePageBaseViewModel : PageBaseViewModel
    {
        #region Fields
         
        private readonly IReadOnlyCollection<PageBaseViewModel> _modules;
        
        #endregion
        
        #region Constructor
        
        /// <summary>
        /// A null modules argument leaves an empty list, so lifecycle forwarding and lookups do
        /// nothing instead of failing.
        /// </summary>
        public CompositePageBaseViewModel(IEnumerable<IViewModelComponent> modules = null): base(false)
        {
            modules?.Foreach(p => p.SetViewModel(this));
            _modules = modules?.OfType<PageBaseViewModel>().ToList() ?? new List<PageBaseViewModel>();
        }

        #endregion
        
        #region Methods
        
        protected T GetModule<T>()
        {
            // Returns the first module, in constructor order, that is assignable to T, or
            // default(T) when none matches.
            return _modules.OfType<T>().FirstOrDefault();
        }

        protected IEnumerable<T> GetModules<T>()
        {
            return _modules.OfType<T>();
        }
        
        #endregion

        #region ViewModelBase

        public override void OnCreate(object navigationData)
        {
            // Base handling runs first and the modules follow in constructor order; every
            // lifecycle method below keeps this order, teardown included.
            base.OnCreate(navigationData);
            _modules.Foreach(p => p.OnCreate(navigationData));
        }

        public override void OnStart()
        {
            base.OnStart();
            _modules.Foreach(p => p.OnStart());
        }

        public override void OnResume()
        {
            base.OnResume();
            _modules.Foreach(p => p.OnResume());
        }

        public override void OnPause()
        {
            base.OnPause();
            _modules.Foreach(p => p.OnPause());
        }

        public override void OnStop()
        {
            base.OnStop();
            _modules.Foreach(p => p.OnStop());
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            _modules.Foreach(p => p.OnDestroy());
        }
        #endregion
    }
}
