/*
 * Projects a two-part index onto its first part. Value1 of an Index2 or IndexDelta2 is read into
 * one-part wrappers typed by the held set info, and a one-part value is written back into Value1.
 * Copying moves only Value1 from one index to another and leaves Value2 as it was.
 */
namespace GameLogic
{
    public class Projector1<T1, T2> : IProjector<T1, T2> where T2 : SetInfo1<T2>
    {
        public Projector1(T2 setInfo)
        {
            SetInfo = setInfo;
        }

        public T2 SetInfo { get; private set; }

        #region IProjector<T1,T2> Members

        public Index1<T2> GetProj(Index2<T1> index)
        {
            return new Index1<T2>(index.Value1);
        }

        public IndexDelta1<T2> GetProj(IndexDelta2<T1> index)
        {
            return new IndexDelta1<T2>(index.Value1);
        }

        public void SetProj(ref Index2<T1> index, Index1<T2> proj1)
        {
            index.Value1 = proj1.Value;
        }

        public void CopyProj(ref Index2<T1> index1, Index2<T1> index2)
        {
            index1.Value1 = index2.Value1;
        }

        #endregion
    }
}
