using System;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Menu
{
    /// <summary>
    /// Marks the public parameterless method of a menu module that handles a dashboard menu action.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MenuActionAttribute : Attribute
    {
        public MenuActionAttribute(DashboardMenuAction action)
        {
            Action = action;
        }

        public DashboardMenuAction Action { get; }
    }
}
