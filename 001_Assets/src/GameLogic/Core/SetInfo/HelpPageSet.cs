/*
 * Index set of help pages: PageCount (nine) entries, start index 1.
 */
namespace GameLogic
{
    public class HelpPageSet: SetInfo1<HelpPageSet>
    {
        public const int PageCount = 9;

        public HelpPageSet()
            : base(PageCount, 1)
        {
        }
    }
}
