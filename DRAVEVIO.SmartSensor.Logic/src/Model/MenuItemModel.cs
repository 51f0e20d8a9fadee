/*
 * Observable menu or list entry that can be identified by a numeric Id, a string UniqueId, or
 * both. Label, IsEnabled, IsVisible and IsSelected go through the ObservableDictionary store; Id,
 * UniqueId, Icon, Type and SubItems are plain properties.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    /// <summary>
    /// An entry of a menu, dropdown or choice list; the value form uses the text as both label and
    /// unique id.
    /// </summary>
    public class MenuItemModel : ObservableDictionary, IMenuItemModel
    {
        public MenuItemModel()
        {
            // Matches the defaults the other constructors take as optional arguments, so an empty
            // item starts enabled and visible.
            IsEnabled = true;
            IsVisible = true;
        }

        public MenuItemModel(string label, int id, MenuItemType type = MenuItemType.Item, string icon = null, bool isEnabled = true, bool isVisible = true)
        {
            Label = label;
            Id = id;
            Type = type;
            Icon = icon;
            IsEnabled = isEnabled;
            IsVisible = isVisible;
        }

        /// <summary>
        /// Items identified by a string always get Id 0, so Id cannot tell them apart.
        /// </summary>
        public MenuItemModel(string label, string uniqueId, MenuItemType type, string icon) : this(label, 0, type, icon)
        {
            UniqueId = uniqueId;
        }

        /// <summary>
        /// For example, new MenuItemModel("Kelvin") has Label and UniqueId "Kelvin", Id 0, type
        /// Item and no icon.
        /// </summary>
        public MenuItemModel(string value) : this(value, value, MenuItemType.Item, null)
        {
        }

        public int Id { get; set; }

        public string UniqueId { get; set; }

        public string Label { get => Get<string>(); set => Set(value); }

        public string Icon { get; set; }

        public MenuItemType Type { get; set; }

        public bool IsEnabled { get => Get<bool>(); set => Set(value); }

        public bool IsVisible { get => Get<bool>(); set => Set(value); }

        public bool IsSelected { get => Get<bool>(); set => Set(value); }

        public IEnumerable<IMenuItemModel> SubItems { get; set; }

        public override string ToString() => Label;
    }
}
