using System;

namespace Utils
{
	public class ImpossibleHappenException : Exception
	{
	}
}
