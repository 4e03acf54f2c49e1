using System.Collections.Generic;
using System.Linq;

namespace Utils
{
	public class AllProcessStatus : IProcessStatus
	{
		private readonly List<IProcessStatus> ProcessStatusList;

		public AllProcessStatus(List<IProcessStatus> processStatusList)
		{
			ProcessStatusList = processStatusList;
		}

		public bool Ended => ProcessStatusList.All(processStatus => processStatus.Ended);
	}
}
