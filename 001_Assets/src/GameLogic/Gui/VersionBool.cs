/*
 * A boolean VersionValue with edge checks. BecomeTrue and BecomeFalse report a change that ended
 * at true or at false, respectively.
 */
using Utils;

namespace GameLogic
{
	public class VersionBool : VersionValue<bool>
	{
		public VersionBool()
		{
		}

		public VersionBool(bool value)
			: base(value)
		{
		}

		public bool BecomeTrue()
		{
			return Changed && CurrentValue;
		}

		public bool BecomeFalse()
		{
			return Changed && !CurrentValue;
		}
	}
}
