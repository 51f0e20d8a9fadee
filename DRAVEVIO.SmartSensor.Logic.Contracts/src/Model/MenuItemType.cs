namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    /// <summary>
    /// Describes the type of a menu item
    /// </summary>
    public enum MenuItemType
    {
        /// <summary>
        /// Separator and Header entries carry no action, yet they still share the full item model.
        /// </summary>
        Header, Item, Selectable, Group, Separator,
        // Names the callers use for the same kinds.
        Section = Header, General = Header, Value = Selectable, PlantDropDownItem = Selectable, Command = Item
    }
}
