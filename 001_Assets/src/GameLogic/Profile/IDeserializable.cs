using System.Collections.Generic;

namespace GameLogic {
	/// <summary>
	/// Fills the object from a dictionary that MiniJSON produced.
	/// </summary>
	public interface IDeserializable {
		void Deserialize(Dictionary<string, object> dict);
	}
}
