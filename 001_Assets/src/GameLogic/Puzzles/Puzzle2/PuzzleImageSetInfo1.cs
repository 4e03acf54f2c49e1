/*
 * Index set over puzzle images, counting from 1 unless another start is given.
 */
using Utils;

namespace GameLogic
{
    public class PuzzleImageSetInfo1 : SetInfo1<PuzzleImageSetInfo1>
    {
        public PuzzleImageSetInfo1(int count, int startIndex = 1) : base(count, startIndex)
        {
        }
    }
}
