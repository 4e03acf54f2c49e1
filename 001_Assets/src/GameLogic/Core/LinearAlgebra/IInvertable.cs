/*
 * Exposes an inverse value; T is covariant, so it can be read as a base type.
 */
namespace GameLogic
{
    public interface IInvertable<out T>
    {
        T Invert { get; }
    }
}
