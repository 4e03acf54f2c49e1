/*
 * Two LvValue specialisations that read values converted from MiniJSON objects and serialise them
 * to int. Booleans become 1 or 0, and episode item statuses become their enum number.
 */
using DataBaseLib;
using MiniJSON;

namespace GameLogic
{
    public class BoolLvValue : LvValue<bool>
    {
        public BoolLvValue()
        {
            Logic = false;
            Visual = false;
        }

        public BoolLvValue(bool logic, bool visual)
        {
            Logic = logic;
            Visual = visual;
        }

        protected override bool ConvertFunc(object obj)
        {
            return MiniJsonHelper.ConvertBool(obj);
        }

        protected override int SerializeFunc(bool obj)
        {
            return obj ? 1 : 0;
        }

        /// <summary>
        /// True only while the logic value is set but the visual value has not caught up, i.e.
        /// Logic true and Visual false. Every other combination gives false.
        /// </summary>
        public bool BecomeTrue()
        {
            return Logic && !Visual;
        }
    }

    public class EpisodeItemStatusLvValue : LvValue<EpisodeItemStatus>
    {
        public EpisodeItemStatusLvValue() : base()
        {
        }

        public EpisodeItemStatusLvValue(EpisodeItemStatus episodeItemStatus) : base(episodeItemStatus)
        {
        }

        protected override EpisodeItemStatus ConvertFunc(object obj)
        {
            return (EpisodeItemStatus) MiniJsonHelper.ConvertInt(obj);
        }

        protected override int SerializeFunc(EpisodeItemStatus obj)
        {
            return (int) obj;
        }
    }
}
