/*
 * Maps a 3D vector tagged with space T1 into space T2.
 */
namespace GameLogic
{
    public interface ILinearMap3<T1, T2> where T1 : LinearSpace3 where T2 : LinearSpace3
    {
        XVector3<T2> Map(XVector3<T1> value);
    }
}
