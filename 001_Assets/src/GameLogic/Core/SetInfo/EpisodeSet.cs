namespace GameLogic
{
    public class EpisodeSet: SetInfo1<EpisodeSet>
    {
        public EpisodeSet()
            : base(20, 1)
        {
        }
    }
}
