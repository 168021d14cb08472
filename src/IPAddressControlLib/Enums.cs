/*
 * Enums for cursor actions, direction and selection in the address control library.
 */
namespace IPAddressControlLib
{
    internal enum Action
    {
        None,
        Trim,
        Home,
        End
    }

    internal enum Direction
    {
        Forward,
        Reverse
    }

    internal enum Selection
    {
        None,
        All
    }
}
