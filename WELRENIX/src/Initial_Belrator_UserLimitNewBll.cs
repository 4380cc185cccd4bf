using System.Data.SqlClient;
using WELRENIX;
using DBUtility;//Please add references
namespace WELRENIX
{
	/// <summary>
	/// Initial_Belrator_UserLimitNewModel
	/// </summary>
	public class Initial_Belrator_UserLimitNewModel
	{
        /// <summary>
        /// 团队ID
        /// </summary>		
        public string TeamID
        {
            set;
            get;
        }
        /// <summary>
        /// 权限ID
        /// </summary>		
        public string LimitID
        {
            set;
            get;
        }
		/// <summary>
		/// 权限名称
		/// </summary>		
		public string LimitName
		{
			set;
			get;
		}
		/// <summary>
		/// 大排序
		/// </summary>		
		public int SortNum
		{
			set;
			get;
		}
		/// <summary>
		/// 单据标识：0-基础数据、1-生产系统单据、2-财务系统单据、3-知识体系单据
		/// </summary>		
		public int BillTag
		{
			// The setter accepts any int, so values outside the four listed codes pass through
			// unchecked.
			set;
			get;
		}
		/// <summary>
		/// 工作台标识，0-不是工作台权限、1-系统工作台、2-领导工作台
		/// </summary>		
		public int WorkBenchTag
		{
			set;
			get;
		}
		/// <summary>
		/// 是否有主单维护权利。默认0
		/// </summary>		
		public int HasMain
		{
			set;
			get;
		}
		/// <summary>
		/// 单据是否有编辑权利。默认0
		/// </summary>		
		public int HasBillEdit
		{
			set;
			get;
		}
		/// <summary>
		/// 单据是否有删除权利。默认0
		/// </summary>		
		public int HasBillDelete
		{
			set;
			get;
		}
		/// <summary>
		/// 单据记帐权利。默认0
		/// </summary>		
		public int HasBillAccount
		{
			set;
			get;
		}
		/// <summary>
		/// 单据红冲权利。默认0
		/// </summary>		
		public int HasBillRedAccount
		{
			set;
			get;
		}
		/// <summary>
		/// 单据查询权利。默认0
		/// </summary>		
		public int HasBillQuery
		{
			set;
			get;
		}
		/// <summary>
		/// 单据调用权利。默认0
		/// </summary>		
		public int HasBillCall
		{
			set;
			get;
		}
		/// <summary>
		/// 单据分享权利。默认0
		/// </summary>		
		public int HasBillShare
		{
			set;
			get;
		}
		/// <summary>
		/// 单据审核权利
		/// </summary>		
		public int HasBillAudit
		{
			// Unlike most flags, the summary gives no default, but as an int it still reads 0
			// until set.
			set;
			get;
		}
		/// <summary>
		/// 单据复核权利
		/// </summary>		
		public int HasBillCheck
		{
			set;
			get;
		}
		/// <summary>
		/// 单据是否有保留为草稿权利。默认0
		/// </summary>		
		public int HasBillSubmitDraft
		{
			set;
			get;
		}
		/// <summary>
		/// 单据是否有填报权利。默认0
		/// </summary>		
		public int HasBillFill
		{
			set;
			get;
		}
		/// <summary>
		/// 说明
		/// </summary>		
		public string Explain
		{
			set;
			get;
		}
		/// <summary>
		/// 备注
		/// </summary>		
		public string Comment
		{
			set;
			get;
		}
    }
    /// <summary>
    /// This is a narrower permission row than Initial_Belrator_UserLimitNewModel. It has no
    /// WorkBenchTag and keeps only the main, edit, delete and query flags. BillTag codes 1 to 3
    /// mean different things here, so a BillTag cannot be copied between the two models unchanged.
    /// </summary>
    public class Initial_Belrator_KHT_UserLimitModel
    {
        /// <summary>
        /// 团队ID
        /// </summary>		
        public string TeamID
        {
            set;
            get;
        }
        /// <summary>
        /// 权限ID
        /// </summary>		
        public string LimitID
        {
            set;
            get;
        }
        /// <summary>
        /// 权限名称
        /// </summary>		
        public string LimitName
        {
            set;
            get;
        }
        /// <summary>
        /// 大排序。仅0、1、2、3、4。默认0
        /// </summary>		
        public int SortNum
        {
            // Nothing enforces the stated 0 to 4 range; any int is stored.
            set;
            get;
        }
        /// <summary>
        /// 单据标识：0-基础数据、1-任务类别、2-客户付款类、3-客户信息服务类
        /// </summary>		
        public int BillTag
        {
            // Same int type as the other model's BillTag, but the codes are read against this
            // model's own list.
            set;
            get;
        }
        /// <summary>
        /// 是否有主单维护权利。默认0
        /// </summary>		
        public int HasMain
        {
            set;
            get;
        }
        /// <summary>
        /// 单据是否有编辑权利。默认0
        /// </summary>		
        public int HasBillEdit
        {
            set;
            get;
        }
        /// <summary>
        /// 单据是否有删除权利。默认0
        /// </summary>		
        public int HasBillDelete
        {
            set;
            get;
        }
        /// <summary>
        /// 单据查询权利。默认0
        /// </summary>		
        public int HasBillQuery
        {
            set;
            get;
        }
        /// <summary>
        /// 说明
        /// </summary>		
        public string Explain
        {
            set;
            get;
        }
        /// <summary>
        /// 备注
        /// </summary>		
        public string Comment
        {
            set;
            get;
        }
    }
}
