/*
 * Index set of store slots: GameplayHelper.StoreSlotCount entries, start index 1.
 */
namespace GameLogic
{
    public class StoreSlotSet: SetInfo1<StoreSlotSet>
    {
        public StoreSlotSet()
            : base(GameplayHelper.StoreSlotCount, 1)
        {
        }
    }
}
