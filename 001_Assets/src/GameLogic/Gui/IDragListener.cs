/*
 * Receives one callback when a drag starts and another when it ends.
 */
namespace GameLogic
{
    public interface IDragListener
    {
        void OnStartDrag();

        void OnEndDrag();
    }
}
