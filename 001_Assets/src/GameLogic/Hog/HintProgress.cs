namespace GameLogic {
	public class HintProgress
	{
		public const int MaxFill = 3;

		public int Count;
		public int Fill;

		/// <summary>
		/// Three fills make one hint. Going from Fill 2 to 3 resets Fill to 0 and adds one to
		/// Count.
		/// </summary>
		public void Increment() {
			this.Fill++;
			if (this.Fill >= MaxFill) {
				this.Fill = 0;
				this.Count++;
			}
		}

		public void IncrementCount(int count) {
			this.Count += count;
		}
	}
}
