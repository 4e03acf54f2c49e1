/*
 * Starts a firework effect with a single call.
 */
namespace GameLogic
{
    public interface IFireworkFxController
    {
        void StartFirework();
    }
}
