/*
 * Callback invoked when an effect process trigger fires.
 */
namespace GameLogic
{
    public interface IFxProcessTrigger
    {
        void OnTrigger();
    }
}
