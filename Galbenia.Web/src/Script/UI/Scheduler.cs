/*
 * Schedule calendar control and its serializable data payload. Scheduler works out a date range
 * from its mode and selected date, asks the ISchedulerDatasource for the schedules in that range,
 * and packs them into a ScheduleList that goes to script as the dataSource property, along with
 * field-key names and event handlers. During rendering it stores the data source in the session
 * under its ClientID so SchedulerController can reach it on later calls. The static range and data
 * helpers are internal so that controller can reuse them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Web;
using Galbenia.Web.Script;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// Serializable payload: the queried range, the server's current date, and one dictionary per
    /// schedule.
    /// </summary>
    [Serializable()]
    public class ScheduleList
    {
        private DateTime beginDateTime;
        private DateTime endDateTime;
        private DateTime todayDate;
        /// <summary>
        /// Starts empty and has only a getter, so rows are added to this list rather than replacing
        /// it.
        /// </summary>
        private IList<IDictionary<string, object>> schedules = new List<IDictionary<string, object>>();
        public DateTime BeginDateTime
        {
            get { return beginDateTime; }
            set { beginDateTime = value; }
        }
        public DateTime EndDateTime
        {
            get { return endDateTime; }
            set { endDateTime = value; }
        }
        public DateTime TodayDate
        {
            get { return todayDate; }
            set { todayDate = value; }
        }
        public IList<IDictionary<string, object>> Schedules
        {
            get
            {
                return schedules;
            }
        }
    }

    public class Scheduler : WebControlEx
    {
        private SchedulerMode schedulerMode;
        /// <summary>
        /// Defaults to the moment the control is constructed; only the date part is used in range
        /// calculation.
        /// </summary>
        private DateTime selectedDate = DateTime.Now;
        private DateTime beginDateTime;
        private DateTime endDateTime;
        private string onScheduleDblClick;
        private string onScheduleClick;
        private string onDayLabelClick;
        private string onScheduleItemClick;
        private ISchedulerDatasource dataSource;
        /// <summary>
        /// Key names telling client script which dictionary entries hold each schedule's id, title,
        /// time, CSS class, hint and read-only flag.
        /// </summary>
        private string dataFieldId = "id";
        private string dataFieldTitle = "title";
        private string dataFieldScheduleTime = "scheduletime";
        private string dataFieldCssClass = "cssclass";
        private string dataFieldHint = "hint";
        private string dataFieldReadOnly = "readonly";
        private string onAddButtonClick;
        private string onDeleteButtonClick;

        /// <summary>
        /// Produces a range that starts at begin and stops at end, the day after the last shown
        /// day; weeks start on Sunday because DayOfWeek.Sunday is 0.
        /// </summary>
        internal static void CalculateBeginEndDateTime(SchedulerMode schedulerMode, DateTime selectedDate, out DateTime beginDate, out DateTime endDate)
        {
            // The time of day is dropped; reassigning the parameter does not change the caller's
            // value.
            selectedDate = selectedDate.Date;
            switch (schedulerMode)
            {
                case SchedulerMode.Day:
                    beginDate = selectedDate;
                    endDate = selectedDate.AddDays(1);
                    break;
                case SchedulerMode.Week:
                    // A Wednesday (DayOfWeek 3) moves back 3 days to Sunday, and the end is 7 days
                    // later, the following Sunday.
                    beginDate = selectedDate.AddDays(0 - (int)selectedDate.DayOfWeek);
                    endDate = beginDate.AddDays(7);
                    break;
                case SchedulerMode.Month:
                    // On day 17 the offset is 1 - 17 = -16, giving the first of the month; begin
                    // then moves back to that week's Sunday.
                    DateTime firstDayInMonth = selectedDate.AddDays(1 - selectedDate.Day);
                    beginDate = firstDayInMonth.AddDays(0 - (int)firstDayInMonth.DayOfWeek);
                    // The first of the next month minus one day is the last day of this month.
                    DateTime lastDayInMonth = firstDayInMonth.AddMonths(1).AddDays(-1);
                    // The end is the Sunday after the last day's week: a Saturday (6) adds 1,
                    // while a Sunday (0) adds 7, keeping that whole week, so the grid always
                    // covers full weeks.
                    endDate = lastDayInMonth.AddDays(7 - (int)lastDayInMonth.DayOfWeek);
                    break;
                default:
                    // Any other mode value throws a plain Exception.
                    throw new Exception("不支持的日程类型！");
            }
        }

        protected override string GetScriptTypeName()
        {
            return "Scheduler";
        }

        /// <summary>
        /// Accepts either an IHashObjectList or an IList of dictionaries from the data source; null
        /// entries are skipped. Any other return type, or null, makes the as-cast null and the
        /// foreach throws.
        /// </summary>
        internal static ScheduleList GetScheduleData(ISchedulerDatasource dataSource, DateTime beginDate, DateTime endDate)
        {
            object tempList = dataSource.GetScheduleList(beginDate, endDate);
            ScheduleList list = new ScheduleList();
            list.BeginDateTime = beginDate;
            list.EndDateTime = endDate;
            // TodayDate comes from the server's clock, not from the selected date.
            list.TodayDate = DateTime.Today;
            if (tempList is IHashObjectList)
            {
                foreach (IHashObject hashObject in (tempList as IHashObjectList))
                {
                    if (hashObject != null)
                    {
                        // Each hash object is copied into a new Dictionary; in the other branch
                        // the source dictionaries themselves are added.
                        list.Schedules.Add(new Dictionary<string, object>((IDictionary<string, object>)hashObject));
                    }
                }
            }
            else
            {
                foreach (IDictionary<string, object> hashObject in (tempList as IList<IDictionary<string, object>>))
                {
                    if (hashObject != null)
                    {
                        list.Schedules.Add(hashObject);
                    }
                }
            }
            return list;
        }
        protected override void InitScript()
        {
            base.InitScript();
            // Registers the client proxy for SchedulerController so the script can fetch and edit
            // schedules after the page loads.
            Page.RegiserWebServiceScriptInclude("Galbenia.Web", "Galbenia.Web.Script.UI.SchedulerController");
            AddScriptProperty("width", Width);
            AddScriptProperty("height", Height);
            AddScriptProperty("dataFieldId", dataFieldId);
            AddScriptProperty("dataFieldScheduleTime", dataFieldScheduleTime);
            AddScriptProperty("dataFieldTitle", dataFieldTitle);
            AddScriptProperty("dataFieldCssClass", dataFieldCssClass);
            AddScriptProperty("dataFieldHint", dataFieldHint);
            AddScriptProperty("dataFieldReadOnly", dataFieldReadOnly);
            // A data source is required; the range is calculated into the instance fields and the
            // first page of data is embedded in the script.
            if (dataSource != null)
            {
                CalculateBeginEndDateTime(schedulerMode, selectedDate, out beginDateTime, out endDateTime);
                AddScriptProperty("dataSource", GetScheduleData(dataSource, beginDateTime, endDateTime));
            }
            else
            {
                throw new Exception("找不到数据源");
            }
            AddScriptProperty("selectedDate", SelectedDate);
            AddScriptProperty("mode", Mode);
            AddScriptEvent("scheduleDblClick", OnScheduleDblClick);
            AddScriptEvent("scheduleClick", OnScheduleClick);
            AddScriptEvent("dayLabelClick", OnDayLabelClick);
            AddScriptEvent("scheduleItemClick", onScheduleItemClick);
            AddScriptEvent("addButtonClick", onAddButtonClick);
            AddScriptEvent("deleteButtonClick", onDeleteButtonClick);
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            // Stores the data source in session under ClientID, the key SchedulerController reads;
            // the session must be available and DataSource set for later service calls to work.
            Context.Session[ClientID] = dataSource;
            base.BeginRender(writer);
            // Opens the container div that EndRender closes.
            writer.WriteBeginDiv();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            writer.WriteEndTag();
        }

        /// <summary>
        /// Recalculates the range from the current mode and date, updating the stored fields,
        /// before querying.
        /// </summary>
        internal ScheduleList GetScheduleList()
        {
            CalculateBeginEndDateTime(schedulerMode, selectedDate, out beginDateTime, out endDateTime);
            return GetScheduleData(dataSource, beginDateTime, endDateTime);
        }

        #region 属性

        /// <summary>
        /// 获得或设置样式的数据键
        /// </summary>
        public string DataFieldCssClass
        {
            get { return dataFieldCssClass; }
            set { dataFieldCssClass = value; }
        }

        /// <summary>
        /// 获得或设置安排时间的数据键
        /// </summary>
        public string DataFieldScheduleTime
        {
            get { return dataFieldScheduleTime; }
            set { dataFieldScheduleTime = value; }
        }

        /// <summary>
        /// 获得或设置标题的数据键
        /// </summary>
        public string DataFieldTitle
        {
            get { return dataFieldTitle; }
            set { dataFieldTitle = value; }
        }

        /// <summary>
        /// 获得或设置提示信息的数据键
        /// </summary>
        public string DataFieldHint
        {
            get { return dataFieldHint; }
            set { dataFieldHint = value; }
        }

        /// <summary>
        /// 获得或设置ID的数据键
        /// </summary>
        public string DataFieldId
        {
            get { return dataFieldId; }
            set { dataFieldId = value; }


        }
        /// <summary>
        /// 获得或设置只读标志的数据键
        /// </summary>
        public string DataFieldReadOnly
        {
            get { return dataFieldReadOnly; }
            set { dataFieldReadOnly = value; }
        }

        public string OnScheduleItemClick
        {
            get { return onScheduleItemClick; }
            set { onScheduleItemClick = value; }
        }

        public string OnDayLabelClick
        {
            get { return onDayLabelClick; }
            set { onDayLabelClick = value; }
        }

        /// <summary>
        /// 获得或设置当前选择的日期
        /// </summary>
        public DateTime SelectedDate
        {
            get
            {
                return selectedDate;
            }
            set
            {
                selectedDate = value;
            }
        }

        /// <summary>
        /// 获得或设置日程显示的类型
        /// </summary>
        public SchedulerMode Mode
        {
            get
            {
                return schedulerMode;
            }
            set
            {
                schedulerMode = value;
            }
        }

        /// <summary>
        /// 获得或设置宽度
        /// </summary>
        public int Width
        {
            // Width and Height are stored on Style.
            get { return Style.Width; }
            set { Style.Width = value; }
        }

        /// <summary>
        /// 获得或设置高度
        /// </summary>
        public int Height
        {
            get { return Style.Height; }
            set { Style.Height = value; }
        }

        /// <summary>
        /// 获得或设置数据源
        /// </summary>
        public ISchedulerDatasource DataSource
        {
            get
            {
                return dataSource;
            }
            set
            {
                dataSource = value;
            }
        }

        /// <summary>
        /// 获得或设置当日程双击触发时触发的事件
        /// </summary>
        public string OnScheduleDblClick
        {
            get { return onScheduleDblClick; }
            set { onScheduleDblClick = value; }
        }

        /// <summary>
        /// 获得或设置日程被点击时触发的事件
        /// </summary>
        public string OnScheduleClick
        {
            get { return onScheduleClick; }
            set { onScheduleClick = value; }
        }

        /// <summary>
        /// 当删除按钮被点击时触发的事件
        /// </summary>
        public string OnDeleteButtonClick
        {
            get { return onDeleteButtonClick; }
            set { onDeleteButtonClick = value; }
        }

        /// <summary>
        /// 当添加按钮被点击时触发的事件
        /// </summary>

        public string OnAddButtonClick
        {
            get { return onAddButtonClick; }
            set { onAddButtonClick = value; }
        }
        #endregion


    }
}
