/*
 * Terminal box sides coded 0 to 3, with no JSON converter attribute.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum TerminalBoxPosition
    {
        Top = 0,
        Bottom = 1,
        Left = 2,
        Right = 3
    }
}
