/*
 * Pull-style stream: call Get while Ended is false to read the next items.
 */
namespace GameLogic
{
    public interface IStream<T>
    {
        bool Ended { get; }

        T Get();
    }
}
