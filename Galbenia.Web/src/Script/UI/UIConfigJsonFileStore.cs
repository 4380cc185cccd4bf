/*
 * Stores UI configuration as one JSON file per element, under BaseDirectory\data\<kind>. The path
 * adds a profile suffix and a user subfolder taken from session variables. A static cache, keyed
 * by kind, profile, user and element, holds loaded and saved objects for every store instance. For
 * kinds "BaseInfo", "grid" and "form", data is also mirrored to Settings.CustomConfigStoreProvider
 * when one is set. On load, values from that provider are overlaid onto the file contents.
 * UIConfigJsonFileStore fixes the kind per instance, and CustomConfigData is the record exchanged
 * with the custom provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using System.Collections;
using Galbenia.Common.Serialization;
using Galbenia.Logging;
using Galbenia.Web.Ajax;
using Galbenia.Web.Common;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// Json格式配置文件存储程序基类
	/// </summary>
	public abstract class UIConfigJsonFileStoreBase
	{
		/// <summary>
		/// Holds the name of a session variable, not a user id. The value is read from the session
		/// on every path computation, so one instance follows the current request's user.
		/// </summary>
		private string userIdSessionVarName;

		private string profileKeySessionVarName;

		/// <summary>
		/// Shared by all instances and subclasses. Entries stay until they are overwritten, set to
		/// null by saving null data, or cleared through ClearCache.
		/// </summary>
		private readonly static Hashtable cache = Hashtable.Synchronized(new Hashtable());

		private const string Const_DynamicColumns = "DynamicColumns";

		/// <summary>
		/// The kinds whose data is also mirrored to the custom config store provider.
		/// </summary>
		private List<string> selfList = new List<string> { "BaseInfo", "grid", "form" };

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="userIdSessionVarName"></param>
		public UIConfigJsonFileStoreBase(string userIdSessionVarName)
		{
			this.userIdSessionVarName = userIdSessionVarName;
		}

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="profileKeySessionVarName"></param>
		/// <param name="userIdSessionVarName"></param>
		public UIConfigJsonFileStoreBase(string profileKeySessionVarName, string userIdSessionVarName)
			: this(userIdSessionVarName)
		{
			this.profileKeySessionVarName = profileKeySessionVarName;
		}

		/// <summary>
		/// 获取配置种类
		/// </summary>
		/// <returns></returns>
		protected abstract string GetConfigKind();

		/// <summary>
		/// 保存数据
		/// </summary>
		public void SaveData(string elementId, object data)
		{
			string cacheId;
			string filename = GetConfigFilename(elementId, out cacheId);
			var kind = GetConfigKind();
			if (selfList.Contains(GetConfigKind()))
			{
				// For example, form data {A:1, DynamicColumns:[...]} sends only
				// {DynamicColumns:[...]} to the custom provider. The file still receives the whole
				// object.
				if (data is IHashObject && ((IHashObject)data).ContainsKey(Const_DynamicColumns))
				{
					IHashObject newData = ((IHashObject)data).Clone();
					// Keys are enumerated on the original object and removed from the clone, so
					// the collection being enumerated is never changed.
					foreach (var key in ((IHashObject)data).Keys)
					{
						if (key != Const_DynamicColumns)
						{
							newData.Remove(key);
						}
					}
					SaveSelfData(elementId, cacheId, newData);
				}
				else if (kind != "grid")
				{
					SaveSelfData(elementId, cacheId, data);
				}
			}
			// Null data means delete. The file and the custom provider record are removed, and the
			// cache entry is set to null.
			if (data == null)
			{
				if (File.Exists(filename))
				{
					File.Delete(filename);
				}
				if (Settings.CustomConfigStoreProvider != null)
				{
					Settings.CustomConfigStoreProvider.DeleteData(GetSelfConfigData(elementId));
				}
				cache[cacheId] = null;
				return;
			}

			string s = JavaScriptSerializer.SerializeInternal(data);
			string dir = Path.GetDirectoryName(filename);
			if (!Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}
			// The StreamWriter overwrites any existing file.
			using (var wr = new StreamWriter(filename))
			{
				wr.Write(s);
			}
			// The cache keeps the very object the caller passed in. Later loads return that
			// object, not a fresh copy, and it keeps the type the caller saved.
			cache[cacheId] = data;
		}

		internal static void ClearCache()
		{
			cache.Clear();
		}

		private void SaveSelfData(string elementId, string cacheId, object data)
		{
			// Does nothing when no custom provider is configured or there is no data.
			if (Settings.CustomConfigStoreProvider == null || data == null)
			{
				return;
			}
			var cData = GetSelfConfigData(elementId);
			cData.Content = JavaScriptSerializer.SerializeInternal(data);
			// The record carries kind, profile and user, but it is handed to the provider together
			// with the element id.
			Settings.CustomConfigStoreProvider.SaveData(elementId, cData);
		}

		private CustomConfigData GetSelfConfigData(string elementId)
		{
			return new CustomConfigData
			{
				ConfigKind = GetConfigKind(),
				Profile = InternalUtils.GetSessionVarStr(profileKeySessionVarName),
				UserId = InternalUtils.GetSessionVarStr(userIdSessionVarName),
				ElementId = elementId
			};
		}

		/// <summary>
		/// 载入数据
		/// </summary>
		public object LoadData(string elementId)
		{
			return LoadData<object>(elementId);
		}

		/// <summary>
		/// 载入数据
		/// </summary>
		public T LoadData<T>(string elementId)
		{
			string cacheId;
			string filename = GetConfigFilename(elementId, out cacheId);
			// When the file exists, it is authoritative, and the cache only avoids reading it
			// again.
			if (File.Exists(filename))
			{
				T result = (T)cache[cacheId];
				if (result == null)
				{
					string s = null;
					try
					{
						s = File.ReadAllText(filename);
					}
					catch (Exception ex)
					{
						// A read failure returns the default without caching anything, so the next
						// call tries to read the file again.
						Log.Error("读取文件失败，下次重试：" + filename, ex);
						return default(T);
					}
					try
					{
						result = JavaScriptSerializer.CreateInstance().Deserialize<T>(s);
					}
					catch (Exception ex)
					{
						try
						{
							// A file that fails to parse is deleted, and the default is returned.
							// Its raw text is written to the log first.
							File.Delete(filename);
						}
						catch (Exception ex1)
						{
							Log.Error("删除文件失败：" + filename, ex1);
						}
						Log.Error("读取文件内容失败，文件已删除。" + filename + "\r\n“"+s+"”", ex);
						return default(T);
					}
					// Values from the custom provider are overlaid on the parsed object before it
					// is cached, so the cached object already includes them.
					LoadData(elementId, cacheId, result);
					cache[cacheId] = result;
				}
				return result;
			}

			// Without a file, data comes only from the cache or from the custom provider. For a
			// missing entry, the private overload may create a container and put it into the
			// cache.
			T data = (T)cache[cacheId];
			if (data == null)
			{
				LoadData(elementId, cacheId, data);
			}
			// The cache is read again because the private overload stores its new container there
			// rather than returning it.
			if (cache[cacheId] != null)
			{
				return (T)cache[cacheId];
			}
			return default(T);
		}

		private void LoadData<T>(string elementId, string cacheId, T data)
		{
			// Runs only for the mirrored kinds, for null or IHashObject data, and only when a
			// custom provider exists.
			if (!selfList.Contains(GetConfigKind()) || data != null && !(data is IHashObject) || Settings.CustomConfigStoreProvider == null)
			{
				return;
			}
			// The provider is queried by element id alone.
			var cData = Settings.CustomConfigStoreProvider.LoadData(elementId);
			if (cData == null)
			{
				return;
			}
			IHashObject HData;
			IHashObject HashData = JavaScriptSerializer.CreateInstance().Deserialize<IHashObject>(cData.Content);
			if (data == null)
			{
				// The container type follows the kind recorded in the provider's data:
				// GridConfigData for "grid", HashObject otherwise.
				HData = cData.ConfigKind == "grid" ? (IHashObject)new GridConfigData() : new HashObject();
				cache[cacheId] = HData;
			}
			else
			{
				HData = (IHashObject)data;
			}

			// Provider values overwrite or add keys. For example, file {PageSize:20,
			// DynamicColumns:[a]} with provider data {DynamicColumns:[b]} gives {PageSize:20,
			// DynamicColumns:[b]}.
			foreach (var key in HashData.Keys)
			{
				if (HData.ContainsKey(key))
				{
					HData[key] = HashData[key];
				}
				else
				{
					HData.Add(key, HashData[key]);
				}
			}
		}

		/// <summary>
		/// 获取文件的路径
		/// </summary>
		protected internal string GetConfigFilename(string elementId, out string cacheId)
		{
			string kind = GetConfigKind();
			// Both values are read from the current session at call time, so the path changes with
			// the logged-in user and profile.
			string profileKey = InternalUtils.GetSessionVarStr(profileKeySessionVarName);
			string userId = InternalUtils.GetSessionVarStr(userIdSessionVarName);
			return GetConfigFilename(kind, profileKey, userId, elementId, out cacheId);
		}

		internal static string GetConfigFilename(string configKind, string profileKey, string userId, string elementId, out string cacheId)
		{
			string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data\\" + configKind);

			string profile = null;
			string profileId = InternalUtils.GetProfileId(profileKey);
			if (!string.IsNullOrEmpty(profileId))
			{
				profile = profileId + "_";
				// For example, profile "p1" turns data\grid into data\grid_p1, a sibling folder
				// rather than a subfolder.
				dir = dir + "_" + profileId;
			}
			cacheId = elementId;

			string user = null;
			if (!string.IsNullOrEmpty(userId))
			{
				user = userId + "_";
				// An empty user id adds no folder, so the file is shared by everyone in that
				// profile.
				dir = Path.Combine(dir, userId);
			}
			cacheId = configKind + "|" + profile + user + elementId;

			return Path.Combine(dir, elementId + ".config");
		}
	}

	/// <summary>
	/// 自定义配置存储数据
	/// </summary>
	public class CustomConfigData : HashObject
	{
		private const string Const_ConfigKind = "configKind";
		private const string Const_Profile = "profile";
		private const string Const_UserId = "userId";
		private const string Const_ElementId = "elementId";
		private const string Const_Content = "content";

		/// <summary>
		/// 构造
		/// </summary>
		public CustomConfigData()
		{
			// All five keys are seeded with empty strings, so every property finds its key even
			// before it is assigned.
			Add(Const_ConfigKind, "");
			Add(Const_Profile, "");
			Add(Const_UserId, "");
			Add(Const_ElementId, "");
			Add(Const_Content, "");
		}

		/// <summary>
		/// 配置种类
		/// </summary>
		public string ConfigKind
		{
			get
			{
				return GetValue<string>(Const_ConfigKind);
			}
			set
			{
				this[Const_ConfigKind] = value;
			}
		}

		/// <summary>
		/// Profile
		/// </summary>
		public string Profile
		{
			get
			{
				return GetValue<string>(Const_Profile);
			}
			set
			{
				this[Const_Profile] = value;
			}
		}

		/// <summary>
		/// UserId
		/// </summary>
		public string UserId
		{
			get
			{
				return GetValue<string>(Const_UserId);
			}
			set
			{
				this[Const_UserId] = value;
			}
		}

		/// <summary>
		/// ElementId
		/// </summary>
		public string ElementId
		{
			get
			{
				return GetValue<string>(Const_ElementId);
			}
			set
			{
				this[Const_ElementId] = value;
			}
		}

		/// <summary>
		/// Content
		/// </summary>
		public string Content
		{
			get
			{
				return GetValue<string>(Const_Content);
			}
			set
			{
				this[Const_Content] = value;
			}
		}
	}

	/// <summary>
	/// Json种类配置文件存储程序基类
	/// </summary>
	public class UIConfigJsonFileStore : UIConfigJsonFileStoreBase, IUIConfigStoreProvider
	{
		private string configKind;

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="configKind"></param>
		public UIConfigJsonFileStore(string configKind)
			: this(configKind, true)
		{
		}

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="configKind"></param>
		/// <param name="saveByUser"></param>
		public UIConfigJsonFileStore(string configKind, bool saveByUser)
			: base(Settings.ProfileKeySessionVarName, saveByUser ? LoginPageInfo.SessionVarName : null)
		{
			// The kind names the data folder and the cache prefix, so an empty kind is rejected.
			if (string.IsNullOrEmpty(configKind))
			{
				throw new ArgumentNullException("configKind");
			}
			// Assigned only after the base constructor returns, so GetConfigKind must not be
			// relied on during base construction.
			this.configKind = configKind;
		}

		/// <summary>
		/// 保存数据
		/// </summary>
		public void SaveData(string elementId, object data)
		{
			// These forwarders expose the base SaveData and LoadData as the IUIConfigStoreProvider
			// members.
			base.SaveData(elementId, data);
		}

		/// <summary>
		/// 载入数据
		/// </summary>
		public object LoadData(string elementId)
		{
			return base.LoadData(elementId);
		}

		/// <summary>
		/// 获取配置种类
		/// </summary>
		/// <returns></returns>
		protected override string GetConfigKind()
		{
			return configKind;
		}
	}
}
