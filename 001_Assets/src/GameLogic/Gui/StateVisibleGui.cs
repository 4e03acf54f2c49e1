/*
 * Holds immutable visibility flags for the close, left-arrow and right-arrow buttons of one state.
 */
namespace GameLogic {
	public struct StateVisibleGui {
		public readonly bool CloseButton;
		public readonly bool LeftArrowButton;
		public readonly bool RightArrowButton;

		public StateVisibleGui(bool closeButton, bool leftArrowButton, bool rightArrowButton) {
			CloseButton = closeButton;
			LeftArrowButton = leftArrowButton;
			RightArrowButton = rightArrowButton;
		}
	}
}
