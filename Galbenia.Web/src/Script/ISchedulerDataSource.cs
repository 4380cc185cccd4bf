/*
 * Scheduler source: lists the schedules in a date range, and adds, updates or deletes one schedule
 * given as a dictionary.
 */
using System;
using System.Collections.Generic;

namespace Galbenia.Web.Script
{
	public interface ISchedulerDatasource
	{
		object GetScheduleList(DateTime beginDateTime, DateTime endDateTime);
		bool AddSchedule(IDictionary<string, object> schedule);
		bool UpdateSchedule(IDictionary<string, object> schedule);
		bool DeleteSchedule(IDictionary<string, object> schedule);
	}
}
