/*
 * Vector-space operations: scaling by a float and adding another value.
 */
namespace GameLogic
{
    public interface IVectorSpace<T>
    {
        T Multiply(float a);

        T Plus(T other);
    }
}
