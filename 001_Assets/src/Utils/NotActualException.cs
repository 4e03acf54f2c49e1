/*
 * An Exception subclass with no members of its own, told apart only by its type.
 */
using System;

namespace Utils
{
	public class NotActualException : Exception
	{
	}
}
