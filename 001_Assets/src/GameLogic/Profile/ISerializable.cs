using System.Collections.Generic;

namespace GameLogic {
	/// <summary>
	/// Writes the object's fields into the given dictionary.
	/// </summary>
	public interface ISerializable {
		void Serialize(Dictionary<string, object> dict);
	}
}
