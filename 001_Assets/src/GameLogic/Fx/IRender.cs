/*
 * A renderable that can be destroyed and reports whether it already was.
 */
namespace GameLogic
{
    public interface IRender
    {
        bool Destroyed { get; }

        void Destroy();
    }
}
