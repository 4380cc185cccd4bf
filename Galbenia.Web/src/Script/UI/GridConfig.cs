/*
 * Holds the grid view configuration entry points. The static constructor of GridConfig reads the
 * setting "Galbenia.ConfigStoreProviderType" once, in the form "Class,Assembly".
 * CreateDefaultStore builds the grid store from that setting, falling back to
 * GridConfigJsonFileStore. LoadData and SaveData resolve the store registered in the App
 * container. AssemblyManager caches loaded assemblies and types for these reflection lookups.
 */
using System;
using System.Collections;
using System.Text;
using System.Reflection;
using Galbenia.Common;
using Galbenia.Configuration;
using Galbenia.Logging;
using Galbenia.Common.Serialization;

namespace Galbenia.Web.Script.UI
{
	internal static class AssemblyManager
	{
		internal static Assembly GetAssembly(string assemblyName)
		{
			// Double-checked lookup: a hit needs no lock. On a miss, the cache is checked again
			// under the lock, so only one thread loads a given assembly.
			var assembly = assemblyCache[assemblyName] as Assembly;
			if (assembly == null)
			{
				lock (assemblyCache)
				{
					assembly = assemblyCache[assemblyName] as Assembly;
					if (assembly == null)
					{
						// Assembly.Load throws if the assembly cannot be found. Nothing is cached
						// in that case.
						assembly = Assembly.Load(assemblyName);
						assemblyCache[assemblyName] = assembly;
					}
				}
			}
			return assembly;
		}

		internal static Type GetType(Assembly assembly, string typeName)
		{
			// The cache key is the type name alone. The assembly argument is used only on a miss.
			var t = typeCache[typeName] as Type;
			if (t == null)
			{
				lock (typeCache)
				{
					t = typeCache[typeName] as Type;
					if (t == null)
					{
						// The true argument makes a missing type throw instead of returning null.
						t = assembly.GetType(typeName, true);
						typeCache[typeName] = t;
					}
				}
			}
			return t;
		}

		private static readonly Hashtable assemblyCache = Hashtable.Synchronized(new Hashtable());

		private static readonly Hashtable typeCache = Hashtable.Synchronized(new Hashtable());
	}

	/// <summary>
	/// 表格配置
	/// </summary>
	public static class GridConfig
	{
		internal static string UserIdSessionVarName;
		internal static string ClassName;
		internal static string AssemblyName;

		static GridConfig()
		{
			var completeClassName = AppSettings.GetString("Galbenia.ConfigStoreProviderType");
			if (string.IsNullOrEmpty(completeClassName))
			{
				return;
			}

			// For example, "My.Stores,MyLib" gives ClassName "My.Stores" and AssemblyName "MyLib".
			// A value without a comma leaves both null, which selects the JSON file stores.
			var tokens = completeClassName.Split(',');
			if (tokens.Length < 2)
			{
				return;
			}

			ClassName = tokens[0];
			AssemblyName = tokens[1];
		}

		/// <summary>
		/// 创建默认的Store
		/// </summary>
		public static IGridConfigStoreProvider CreateDefaultStore(string userIdSessionVarName)
		{
			// Any failure while loading or constructing the configured type is swallowed, and the
			// JSON file store is used instead.
			try
			{
				//优先从配置文件中查找
				if (!string.IsNullOrEmpty(AssemblyName) && !string.IsNullOrEmpty(ClassName))
				{
					UserIdSessionVarName = userIdSessionVarName;
					// Builds the type name ClassName plus ".GridConfigStore" and passes the
					// session variable name to its constructor. A type that does not implement
					// IGridConfigStoreProvider yields null here.
					return Activator.CreateInstance(AssemblyManager.GetType(AssemblyManager.GetAssembly(AssemblyName), ClassName + ".GridConfigStore"), userIdSessionVarName) as IGridConfigStoreProvider;
				}
			}
			catch (Exception)
			{
			}
			return new GridConfigJsonFileStore(userIdSessionVarName);
		}

		/// <summary>
		/// 载入指定ID的表格配置数据。如果不存在相应配置，则返回空。
		/// </summary>
		public static GridConfigData LoadData(string gridId)
		{
			// Without a registered store, this returns null instead of throwing. SaveData throws
			// in the same situation.
			var store = App.ResolveDefault<IGridConfigStoreProvider>();
			if (store == null)
			{
				return null;
			}

			return store.LoadData(gridId);
		}

		/// <summary>
		/// 保存指定ID的表格配置数据。如果数据为空，则清空指定ID的表格配置数据。
		/// </summary>
		internal static void SaveData(string gridId, GridConfigData data)
		{
			var store = App.ResolveDefault<IGridConfigStoreProvider>();
			if (store == null)
			{
				throw new Exception("请先在DLL初始化时在 IoC 容器中注册 IGridConfigStoreProvider 的实现");
			}
			store.SaveData(gridId, data);
		}

        /// <summary>
        /// 清除指定表格个人视图
        /// </summary>
        /// <param name="userId">用户Id</param>
        /// <param name="gridId">表格id</param>
        public static void RemoveGridConfig<TPage>(object userId, string gridId)
            where TPage : Page
        {
            if (userId == null)
            {
                throw new ArgumentNullException(nameof(userId));
            }
            if (string.IsNullOrEmpty(gridId))
            {
                throw new ArgumentNullException(nameof(gridId));
            }

            const string configKind = GridConfigJsonFileStore.ConfigKind;

            // A null profile key is passed, so the profile part of the path depends only on what
            // InternalUtils.GetProfileId returns for null.
            const string profileKey = null;
            string userIdStr = userId.ToString();
            // For example, if the page type name hashes to 123 and gridId is "g1", the element id
            // is "123_g1_0".
            var elementId = $"{StringUtils.GetHashCode(typeof(TPage).FullName)}_{gridId}_0";

            // Only the file is deleted, and configId is not used. The path is built with the given
            // user id rather than the session user, so any user's view can be cleared.
            var filename = UIConfigJsonFileStoreBase.GetConfigFilename(configKind, profileKey, userIdStr, elementId, out var configId);
            if (System.IO.File.Exists(filename))
            {
                System.IO.File.Delete(filename);
            }
        }
	}
}
