/*
 * Web service behind the Scheduler's client script. Each method takes the control's client ID,
 * looks up the ISchedulerDatasource that Scheduler.BeginRender stored in session under that ID,
 * and forwards the call. That can mean fetching the schedules for a range computed the same way as
 * during rendering, or adding, updating or deleting one schedule.
 */
using System;
using System.Collections.Generic;
using Galbenia.Web;
using Galbenia.Web.Ajax;

namespace Galbenia.Web.Script.UI
{
    public class SchedulerController : WebService
    {
        private ISchedulerDatasource getDataSource(string controlClientID){
            // Any session entry of another type makes this cast throw InvalidCastException.
            return (ISchedulerDatasource)this.Session[controlClientID];
        }

        [WebMethod]
        public ScheduleList GetDataSource(string controlClientID, DateTime dateTime, SchedulerMode mode)
        {
            DateTime beginDateTime;
            DateTime endDateTime;
            // The same range rule as the initial render, so client navigation by date and mode
            // lines up with the server's grid.
            Scheduler.CalculateBeginEndDateTime(mode, dateTime, out beginDateTime, out endDateTime);
            return Scheduler.GetScheduleData(getDataSource(controlClientID), beginDateTime, endDateTime);
        }
        [WebMethod]
        public IDictionary<string, object> AddSchedule(string controlClientID, IDictionary<string, object> schedule)
        {
            // On success the same dictionary comes back, including any changes the data source
            // made to it; null signals failure to the client.
            if (getDataSource(controlClientID).AddSchedule(schedule))
            {
                return schedule;
            }
            else
            {
                return null;
            }
        }

        [WebMethod]
        public IDictionary<string, object> UpdateSchedule(string controlClientID, IDictionary<string, object> schedule)
        {
            // Same success and null convention as AddSchedule.
            if (getDataSource(controlClientID).UpdateSchedule(schedule))
            {
                return schedule;
            }
            else
            {
                return null;
            }
        }
        [WebMethod]
        public bool DeleteSchedule(string controlClientID, IHashObject schedule)
        {
            // Deletion takes an IHashObject instead of a dictionary and returns the data source's
            // result directly.
            return getDataSource(controlClientID).DeleteSchedule(schedule);
        }
    }
}
