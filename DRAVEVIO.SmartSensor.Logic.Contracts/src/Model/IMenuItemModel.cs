/*
 * Describes a menu entry with an integer and a string identifier, a label, an icon, a
 * MenuItemType, enabled, visible and selected flags, and SubItems of the same interface, so menus
 * can nest as a tree.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public interface IMenuItemModel
    {
        int Id { get; set; }

        string UniqueId { get; set; }

        string Label { get; set; }

        string Icon { get; set; }

        MenuItemType Type { get; set; }

        bool IsEnabled { get; set; }

        bool IsVisible { get; set; }

        bool IsSelected { get; set; }

        IEnumerable<IMenuItemModel> SubItems { get; set; }
    }
}
