/*
 * Listener with paired callbacks marking the start and end of an over state.
 */
namespace GameLogic
{
    public interface IOverListener
    {
        void OnStartOver();

        void OnEndOver();
    }
}
