/*
 * Runs a dashboard menu action by reflection, calling the concrete module's public method whose
 * [MenuAction] names that action.
 */
using System.Linq;
using System.Reflection;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Menu
{
    /// <summary>
    /// A dashboard menu module: runs the method marked with the action's [MenuAction].
    /// </summary>
    public abstract class MenuModuleBase : ViewModelModuleBase<AssetDashboardViewModel>, IMenuModule
    {
        public bool InvokeAction(DashboardMenuAction action)
        {
            // GetType() searches the runtime subclass; if several methods name the same action,
            // only one runs.
            var method = GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.GetCustomAttribute<MenuActionAttribute>()?.Action == action);
            method?.Invoke(this, null);
            // False tells the caller this module has no handler for the action.
            return method != null;
        }
    }
}
