/*
 * Exception type whose constructors pass any given message and inner exception to Exception.
 */
using System;

namespace VelneBex
{
	public class UnitTestException:Exception
	{
		public UnitTestException(string msg, Exception exc) : base(msg,exc)
		{

		}

		public UnitTestException(string msg) : base(msg)
		{

		}

		public UnitTestException() { }

	}
}
