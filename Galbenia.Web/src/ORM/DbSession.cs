/*
 * Implements a unit-of-work session over one DbHelper. Insert, Update, Delete, Delete<T> and
 * DeleteDetail only queue LogItem entries in call order. Commit replays those entries inside a
 * transaction and then empties the queue. FindById and Select turn rows into HashEntity objects
 * and pass this session to them; as IHashEntityValueAccesser, the session resolves relation
 * properties on demand and caches the results inside each entity. All mapping facts come from
 * TableMetadataCache. Query parameters are queued on the shared helper and must be added just
 * before the query that uses them.
 */
namespace Galbenia.Web.ORM {

	using System;
	using System.Text;
	using System.Collections;
	using System.Collections.Generic;

	using Galbenia.Web.Script;
	using Galbenia.Web.ORM.Internal;
	using Galbenia.Collections;
	using Galbenia.Collections.Internal;
	using System.Reflection;

	/// <summary>
	/// 代表一次会话
	/// </summary>
	public class DbSession : IHashEntityValueAccesser {

		/// <summary>
		/// 根据操作顺序记录表和记录集的键值对。
		/// </summary>
		private LogItemCollection logItems;

		/// <summary>
		/// Per-session table name overrides from SetTableName. The map is created on first use and
		/// read only by GetTableName while Commit writes, so selects keep the mapped name. Commit
		/// resets it to null, whether it succeeds or not.
		/// </summary>
		private IDictionary<Type, string> tableNames;

		/// <summary>
		/// Database Helper
		/// </summary>
		private DbHelper db;

		public DbSession(DbHelper db) {
			if (db == null)
			{
				throw new ArgumentNullException("db");
			}

			this.db = db;
			logItems = new LogItemCollection();
		}

		/// <summary>
		/// Binds the session to DbHelper.GetContextDbHelper(); a null result makes the constructor
		/// above throw ArgumentNullException.
		/// </summary>
		internal DbSession()
			: this(DbHelper.GetContextDbHelper()) {
		}

		public DbHelper DbHelper {
			get {
				return db;
			}
		}

		public T Create<T>() where T : IEntity {
			return Create<T>(null);
		}

		public T Create<T>(IHashObject from) where T : IEntity {
			T entity = ToEntity<T>(from);
			InitCuid(typeof(T), entity);
			return entity;
		}

		internal object Create(Type entityType, IHashObject from) {
			object entity = ToEntity(entityType, from);
			InitCuid(entityType, entity);
			return entity;
		}

		/// <summary>
		/// Acts only when the primary key is marked IsCuid and its value, read as UInt64, is 0; a
		/// key that is already set is kept. Because both Create and a queued insert call this, an
		/// entity never gets a second id.
		/// </summary>
		private static void InitCuid(Type entityType, object entity) {
			FieldMetadata primaryKey = TableMetadataCache.GetTableMetadata(entityType).PrimaryKeyField;
			if (primaryKey != null && primaryKey.IsCuid) {
				HashEntity entity2 = (HashEntity)entity;
				if (entity2.GetValue<UInt64>(primaryKey.FieldName) == 0) {
					entity2[primaryKey.FieldName] = DbHelper.NewCuid();
				}
			}
		}

		private T ToEntity<T>(IHashObject from) where T : IEntity {
			return HashEntity.Create<T>(from, this);
		}

		internal object ToEntity(Type entityType, IHashObject from) {
			return HashEntity.Create(entityType, from, this);
		}

		/// <summary>
		/// SELECT * FROM db WHERE key=@id;
		/// </summary>
		public T FindById<T>(object id) where T : IEntity {
			return FindById<T>(id, false);
		}

		/// <summary>
		/// With useCache, the table must be marked IsCached or this throws, and the row comes from
		/// the cache provider. Without useCache, one row is read by primary key. A missing row
		/// gives default(T).
		/// </summary>
		public T FindById<T>(object id, bool useCache) where T : IEntity {
			TableMetadata table = TableMetadataCache.GetTableMetadata(typeof(T));
			IHashObject record = null;

			if (useCache) {
				if (!table.IsCached) {
					throw new InvalidOperationException(string.Format("{0} 没有指定 IsCached=true", typeof(T).FullName));
				}
				record = GetCacheRecord(table, id);

			} else {
				record = SelectFirstRow(table, id);
			}

			if (record == null) {
				return default(T);
			}

			return ToEntity<T>(record);
		}

		private IHashObject SelectFirstRow(TableMetadata table, object id) {
			table.MustHavePrimaryKey();
			string sql = GetSelectSql(table, table.PrimaryKeyField.FieldName);
			// The name id matches the @id placeholder written by GetSelectSql.
			db.AddParameter("id", id);
			return db.SelectFirstRow(sql);
		}

		/// <summary>
		/// Used for relations. The cache is chosen by the table's IsCached flag, and the lookup is
		/// always by the foreign table's primary key. Returns null when nothing is found.
		/// </summary>
		private object FindById(TableMetadata table, object id) {
			IHashObject record = null;

			if (table.IsCached) {
				record = GetCacheRecord(table, id);

			} else {
				record = SelectFirstRow(table, id);
			}

			if (record == null) {
				return null;
			}

			return ToEntity(table.EntityType, record);
		}

		private static IHashObject GetCacheRecord(TableMetadata table, object id) {
			if (Settings.ORMTableCacheProvider == null) {
				throw new InvalidOperationException(string.Format("表 {0} 要缓存，但没指定 {1}", table.TableName, "Settings.ORMTableCacheProvider"));
			}

			return Settings.ORMTableCacheProvider.GetRecord(table.TableName, id);
		}

		private static string GetSelectSql(TableMetadata table, string keyField) {
			StringBuilder builder = new StringBuilder();
			bool first = true;

			foreach (FieldMetadata field in table.Fields) {
				if (!field.IsDbIgnore) {
					if (field.FieldKind == FieldKind.OneToMany) {
						continue;
					}
					if (field.FieldKind == FieldKind.OneToOneCopy) {
						continue;
					}
					if (first) {
						first = false;
					} else {
						builder.Append(',');
					}
					builder.Append(field.FieldName);
				}
			}

			return string.Format("select {1} from {0} where {2}=@id", table.TableName, builder.ToString(), keyField);
		}

		/// <param name="entity">实体对象</param>
		public void Insert(object entity) {
			AddLogItem(entity, LogActionKind.Insert);
		}

		/// <param name="entity">实体对象</param>
		public void Update(object entity) {
			AddLogItem(entity, LogActionKind.Update);
		}

		/// <param name="entity">实体对象</param>
		public void Delete(object entity) {
			AddLogItem(entity, LogActionKind.Delete);
		}

		public void Delete<T>(object keyValue) where T : IEntity {

			LogItem logItem = new LogItem();
			logItem.ActionKind = LogActionKind.DeleteByKeyValue;
			Type type = typeof(T);
			logItem.Table = TableMetadataCache.GetTableMetadata(type);
			logItem.Table.MustHavePrimaryKey();
			logItem.KeyValue = keyValue;

			logItems.Add(logItem);
		}

		/// <summary>
		/// Needs exactly one relation field in TMaster whose foreign table is TDetail; none or
		/// several throw. That field's ForeignField gives the detail column used to filter the
		/// delete.
		/// </summary>
		public void DeleteDetail<TMaster, TDetail>(object keyValue)
			where TMaster : IEntity
			where TDetail : IEntity {
			Type masterType = typeof(TMaster);
			Type detailType = typeof(TDetail);
			FieldMetadata[] fields = TableMetadataCache.GetTableMetadata(masterType).GetFieldsByForeignEntityType(detailType);
			if (fields.Length == 0) {
				throw new InvalidOperationException(string.Format("{0} 中找不到 {1} 类型的明细", masterType.FullName, detailType.FullName));
			}
			if (fields.Length >= 2) {
				throw new InvalidOperationException(string.Format("{0} 中找到 {1}个 {2} 类型的明细", masterType.FullName, fields.Length, detailType.FullName));
			}
			string foreignKey = fields[0].ForeignField.FieldName;

			LogItem logItem = new LogItem();
			logItem.ActionKind = LogActionKind.DeleteDetail;
			logItem.Table = TableMetadataCache.GetTableMetadata(detailType);
			logItem.KeyField = foreignKey;
			logItem.KeyValue = keyValue;

			logItems.Add(logItem);
		}

		public void Load(object entity) {
			Load(entity, false);
		}

		public void Load(object entity, bool cascade) {
			DoLoad(entity, cascade);
		}

		/// <summary>
		/// Takes one entity or an IList of entities and ignores null. Each item must be a
		/// HashEntity, or the cast in DoLoadOne throws.
		/// </summary>
		private void DoLoad(object entity, bool cascade) {
			if (entity == null) {
				return;
			}

			IList list = entity as IList;
			if (list == null) {
				DoLoadOne(entity, cascade);
				return;
			}
			foreach (object item in list) {
				DoLoadOne(item, cascade);
			}
		}

		/// <summary>
		/// The reads fill each entity's cached relation slots; the returned values are used only to
		/// recurse. One-to-one copies are always resolved; other relations only with cascade.
		/// </summary>
		private void DoLoadOne(object entity, bool cascade) {
			HashEntity hashEntity = (HashEntity)entity;
			TableMetadata table = TableMetadataCache.GetTableMetadata(hashEntity.EntityType);

			foreach (FieldMetadata field in table.Fields) {
				if (field.FieldKind == FieldKind.OneToOneCopy) {
					GetOneToOneCopyValue(hashEntity, field);

				} else if (cascade) {
					if (field.FieldKind == FieldKind.OneToOne) {
						DoLoad(GetOneToOneValue(hashEntity, field), cascade);

					} else if (field.FieldKind == FieldKind.OneToMany) {
						// Detail items are loaded without cascade, so recursion stops at one level
						// of children.
						DoLoad(GetOneToManyValue(hashEntity, table, field), false);
					}
				}
			}
		}

		/// <summary>
		/// If the helper already has a transaction, the queue joins it and whoever began it commits
		/// or rolls back. Otherwise Commit begins its own, commits it, or rolls it back and
		/// rethrows on any exception.
		/// </summary>
		public void Commit() {
			try {
				if (db.HasBegunTransaction) {
					DoCommit();
				} else {
					db.BeginTransaction();
					try {
						DoCommit();
						db.CommitTransaction();

					} catch (Exception) {
						db.RollbackTransaction();
						throw;
					}
				}

			} finally {
				// Also runs on failure, so queued work and SetTableName overrides are discarded
				// and must be queued again before a retry.
				logItems.Clear();

				tableNames = null;
			}
		}

		/// <summary>
		/// Replays items in queue order. Values are read from the entity now, not when queued,
		/// because the LogItem holds the entity itself.
		/// </summary>
		private void DoCommit() {
			foreach (LogItem logItem in logItems) {
				TableMetadata table = logItem.Table;
				List<string> fieldNames;

				switch (logItem.ActionKind) {
					case LogActionKind.Insert:
						fieldNames = GetFieldNames(logItem, table);
						db.Insert(GetTableName(table), fieldNames.ToArray(), logItem.Record);
						break;

					case LogActionKind.Update:
						fieldNames = GetFieldNames(logItem, table);
						// The key column is moved to the front, or added there if the record
						// lacked it; db.Update receives this order.
						string keyField = table.PrimaryKeyField.FieldName;
						fieldNames.Remove(keyField);
						fieldNames.Insert(0, keyField);
						db.Update(GetTableName(table), fieldNames.ToArray(), logItem.Record);
						break;

					case LogActionKind.Delete:
						db.Delete(GetTableName(table), table.PrimaryKeyField.FieldName, logItem.Record[table.PrimaryKeyField.FieldName]);
						break;

					case LogActionKind.DeleteByKeyValue:
						db.Delete(GetTableName(table), table.PrimaryKeyField.FieldName, logItem.KeyValue);
						break;

					case LogActionKind.DeleteDetail:
						db.Delete(GetTableName(table), logItem.KeyField, logItem.KeyValue);
						break;
				}
			}
		}

		/// <summary>
		/// Keeps only record keys that match a mapped column name. It drops loaded related
		/// entities, loaded detail lists, ignored columns, and keys equal to a one-to-one copy's
		/// lower-cased property name. Example: keys id, name, customer (a loaded entity) and extra
		/// give id and name.
		/// </summary>
		private static List<string> GetFieldNames(LogItem logItem, TableMetadata table) {
			List<string> fieldNames = new List<string>(logItem.Record.Count);
			foreach (KeyValuePair<string, object> kvp in logItem.Record) {
				if (kvp.Value is HashEntity) {
					continue;
				}
				if (kvp.Value is IList) {
					continue;
				}
				FieldMetadata field;
				string key = kvp.Key;
				if (table.TryGetFieldByFieldName(key, out field)) {
					if (field.IsDbIgnore) {
						continue;
					}
					if (table.TryGetFieldByPropertyName(key, out field)) {
						if (field.FieldKind == FieldKind.OneToOneCopy) {
							continue;
						}
					}
					fieldNames.Add(kvp.Key);
				}
			}
			return fieldNames;
		}

		/// <summary>
		/// The result list is never null, but it may be empty.
		/// </summary>
		public IList<T> Select<T>(string sql, IHashObject paramValues) where T : IEntity {
			IHashObjectList list = db.Select(sql, paramValues);

			IList<T> entityList = new List<T>();
			foreach (IHashObject item in list) {
				entityList.Add(ToEntity<T>(item));
			}
			return entityList;
		}

		public IList<T> Select<T>(string sql) where T : IEntity {
			return Select<T>(sql, null);
		}

		public void AddParameter(string parameterName, object value) {
			db.AddParameter(parameterName, value);
		}

		/// <returns>如果没有找到返回null，否则返回 records.Count > 0 ? records[0] : null</returns>
		public T SelectFirst<T>(string sql) where T : IEntity {
			IList<T> list = Select<T>(sql);

			return list.Count > 0 ? list[0] : default(T);
		}

		/// <returns>返回 records.Count == 1 ? records[0] : throw InvalidOperationException</returns>
		public T SelectSingle<T>(string sql) where T : IEntity {
			IList<T> records = Select<T>(sql);

			if (records.Count != 1) {
				throw new InvalidOperationException(string.Format("执行SQL“{0}”时期待返回一行，现在返回了 {1} 行", sql, records.Count));
			}

			return records[0];
		}

		/// <summary>
		/// Resolves the property name case-insensitively. Relation kinds are loaded and cached on
		/// first read; other fields are read from their column.
		/// </summary>
		object IHashEntityValueAccesser.GetValue(HashEntity instance, string key, Type type) {

			TableMetadata table = TableMetadataCache.GetTableMetadata(instance.EntityType);
			FieldMetadata field = table.GetFieldByPropertyName(key);
			if (field.FieldKind == FieldKind.OneToOne) {
				return GetOneToOneValue(instance, field);

			} else if (field.FieldKind == FieldKind.OneToMany) {
				return GetOneToManyValue(instance, table, field);

			} else if (field.FieldKind == FieldKind.OneToOneCopy) {
				return GetOneToOneCopyValue(instance, field);

			} else {
				return HashEntity.GetValue(instance, field.FieldName, type);
			}
		}

		/// <summary>
		/// Caches the related entity under the lower-cased property name, separately from the
		/// foreign key column. On a miss, it looks up the column value by the foreign primary key
		/// and stores the result. A stored plain IHashObject is wrapped as the property type and
		/// stored back; any other non-entity value throws.
		/// </summary>
		private object GetOneToOneValue(HashEntity instance, FieldMetadata field) {
			object value;
			string key = field.PropertyName.ToLower();
			if (!instance.TryGetValue(key, out value)) {
				value = FindById(field.ForeignTable, instance[field.FieldName]);
				instance[key] = value;

			} else if (value != null && !(value is HashEntity)) {
				if (value is IHashObject) {
					value = ToEntity(field.PropertyType, (IHashObject)value);
					instance[key] = value;

				} else {
					throw new InvalidOperationException();
				}
			}
			return value;
		}

		/// <summary>
		/// The copied value is stored only when a record is found; otherwise it returns null and
		/// the next read queries again.
		/// </summary>
		private object GetOneToOneCopyValue(HashEntity instance, FieldMetadata field) {
			object value = null;
			string key = field.PropertyName.ToLower();
			if (!instance.TryGetValue(key, out value)) {
				object temp = FindById(field.ForeignTable, instance[field.FieldName]);
				if (temp != null) {
					value = ((HashEntity)temp).GetValue<object>(field.CopyFieldName);
					instance[key] = value;
				}
			}
			return value;
		}

		/// <summary>
		/// On a miss, it selects detail rows whose ForeignField column equals this entity's primary
		/// key value. A cached non-generic list is rebuilt as a typed List of entities and stored
		/// back.
		/// </summary>
		private IList GetOneToManyValue(HashEntity instance, TableMetadata table, FieldMetadata field) {
			object value;
			string key = field.PropertyName.ToLower();
			Type type = field.PropertyType;
			if (!instance.TryGetValue(key, out value)) {
				object id = instance[table.PrimaryKeyField.FieldName];
				value = SelectByForeignId(field.ForeignTable, field.ForeignField, id, type);
				instance[key] = value;

			} else if (value != null) {
				if (type.IsGenericType && !(value.GetType().IsGenericType)) {
					Type genericType = type.GetGenericArguments()[0];
					IList list = (IList)Activator.CreateInstance(_listGenericType.MakeGenericType(genericType));
					foreach (IHashObject item in (IList)value) {
						list.Add(ToEntity(genericType, item));
					}
					instance[key] = list;
					return list;
				}
			}

			return (IList)value;
		}

		private IList SelectByForeignId(TableMetadata foreignTable, FieldMetadata foreignField, object id, Type type) {
			string sql = GetSelectSql(foreignTable, foreignField.FieldName);
			db.AddParameter("id", id);

			IHashObjectList list = db.Select(sql);

			IList entityList = CreateGenericeTypeIList(type);
			foreach (IHashObject item in list) {
				entityList.Add(ToEntity(foreignTable.EntityType, item));
			}
			return entityList;
		}

		/// <summary>
		/// Throws for a non-generic type; IList&lt;Order&gt; gives a new List&lt;Order&gt;.
		/// </summary>
		private static IList CreateGenericeTypeIList(Type type) {
			Type[] argTypes = type.GetGenericArguments();
			if (argTypes.Length == 0) {
				throw new InvalidOperationException("范型参数不能为空");
			}
			return (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(argTypes[0]));
		}

		/// <summary>
		/// A one-to-one property accepts a HashEntity or null. The entity is cached under the
		/// lower-cased property name, and its ForeignField value is written to the local column;
		/// null clears both. Other kinds write the value to their column.
		/// </summary>
		void IHashEntityValueAccesser.SetValue(HashEntity instance, string key, object value) {

			TableMetadata table = TableMetadataCache.GetTableMetadata(instance.EntityType);
			FieldMetadata field = table.GetFieldByPropertyName(key);
			if (field.FieldKind == FieldKind.OneToOne) {
				if (value != null) {
					HashEntity hashEntity = value as HashEntity;
					if (!(value is HashEntity)) {
						throw new InvalidOperationException();
					}
					instance[field.PropertyName.ToLower()] = value;

					value = hashEntity[field.ForeignField.FieldName];
				} else {
					instance[field.PropertyName.ToLower()] = null;
				}
			}
			HashEntity.SetValue(instance, field.FieldName, value);
		}

		/// <summary>
		/// Throws InvalidCastException for anything that is not a HashEntity. Inserts get their
		/// CUID now, so the key is known before Commit. Updates and deletes check for a primary key
		/// at queue time.
		/// </summary>
		private void AddLogItem(object obj, LogActionKind kind) {
			LogItem logItem = new LogItem();
			logItem.ActionKind = kind;

			HashEntity entity = (HashEntity)obj;
			Type type = entity.EntityType;
			logItem.Table = TableMetadataCache.GetTableMetadata(type);
			if (kind == LogActionKind.Insert) {
				InitCuid(type, obj);
			} else if (kind == LogActionKind.Update || kind == LogActionKind.Delete) {
				logItem.Table.MustHavePrimaryKey();
			}
			logItem.Record = entity;
			logItems.Add(logItem);
		}

		/// <summary>
		/// Matched by exact entity type; the override lasts until the next Commit.
		/// </summary>
		public void SetTableName<T>(string tableName) where T : IEntity {
			if (tableNames == null) {
				tableNames = new Dictionary<Type, string>();
			}
			tableNames[typeof(T)] = tableName;
		}

		private string GetTableName(TableMetadata table) {
			string name;
			if (tableNames == null || !tableNames.TryGetValue(table.EntityType, out name)) {
				name = table.TableName;
			}
			return name;
		}

		private static Type _listGenericType = typeof(List<>);
	}
}
