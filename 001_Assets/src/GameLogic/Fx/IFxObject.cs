/*
 * An effect object that can be destroyed on request.
 */
namespace GameLogic
{
    public interface IFxObject
    {
        void Destroy();
    }
}
