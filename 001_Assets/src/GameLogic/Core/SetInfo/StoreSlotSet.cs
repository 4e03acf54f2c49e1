namespace GameLogic
{
    public class StoreSlotSet: SetInfo1<StoreSlotSet>
    {
        public StoreSlotSet()
            : base(5, 1)
        {
        }
    }
}
