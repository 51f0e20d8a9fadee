using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    /// <summary>
    /// One entry of a menu, dropdown or selection list.
    /// </summary>
    public class MenuItemModel : IMenuItemModel
    {
        public MenuItemModel()
        {
        }

        public MenuItemModel(string label, int id = 0, MenuItemType type = MenuItemType.Item, string icon = null, bool isEnabled = true, bool isSelected = false)
        {
            Label = label;
            Id = id;
            Type = type;
            Icon = icon;
            IsEnabled = isEnabled;
            IsSelected = isSelected;
        }

        public MenuItemModel(string label, string uniqueId, MenuItemType type = MenuItemType.Item, string icon = null)
            : this(label, 0, type, icon)
        {
            UniqueId = uniqueId;
        }

        public int Id { get; set; }

        public string UniqueId { get; set; }

        public string Label { get; set; }

        public string Icon { get; set; }

        public MenuItemType Type { get; set; }

        public bool IsEnabled { get; set; } = true;

        public bool IsVisible { get; set; } = true;

        public bool IsSelected { get; set; }

        public IEnumerable<IMenuItemModel> SubItems { get; set; }
    }
}
