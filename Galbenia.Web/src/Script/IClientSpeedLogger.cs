/*
 * Internal loggers for client info and client speed, each taking HashObject data.
 */
namespace Galbenia.Web.Script
{
	internal interface IClientInfoLogger
	{
		void LogClientInfo(HashObject data);
	}
	internal interface IClientSpeedLogger
	{
		void LogClientSpeed(HashObject data);
	}
}
