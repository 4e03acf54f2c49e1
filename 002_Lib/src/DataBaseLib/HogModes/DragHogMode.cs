/*
 * Hog drag modes numbered 1 to 5, with Draggable first.
 */
namespace DataBaseLib
{
    public enum DragHogMode
    {
        Draggable = 1,
        Snake,
        Undraggable,
        ClickSwap,
        MoveTogether
    }
}
