/*
 * Exception raised for mapping errors such as a missing primary key. The inner-exception
 * constructor reuses that exception's message.
 */
namespace Galbenia.Web.ORM
{
	using System;
	using Galbenia.Exceptions;

	/// <summary>
	/// ORM异常
	/// </summary>
	public class ORMException:GalbeniaException
	{
		public ORMException(string message) : base(message)
		{ }

		public ORMException(Exception innerException) : base(innerException.Message, innerException)
		{ }

		public ORMException(string message, Exception innerException) : base(message, innerException)
		{ }
	}
}
