using System;

namespace Galbenia.Web.Common
{
	/// <summary>
	/// Outcome of a service call sent to the client: whether it succeeded, the message of a
	/// failure, and the data of a success. A new result has not succeeded yet.
	/// </summary>
	[Serializable]
	public class ResultMessageData
	{
		public bool Succeeded { get; set; }

		public string Message { get; set; }

		public object Data { get; set; }

		public void Success()
		{
			Succeeded = true;
			Message = null;
		}

		public void Error(string message)
		{
			Succeeded = false;
			Message = message;
		}

		public void Error(Exception ex)
		{
			Error(ex.Message);
		}

		public bool IsSuccess()
		{
			return Succeeded;
		}
	}
}
