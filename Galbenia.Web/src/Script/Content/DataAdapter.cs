/*
 * Holds the converter and script context that an adapter needs, and accepts incoming data either
 * raw or converted into a typed object. Init must run before ConvertToType or Context is used,
 * because both read fields that only Init sets.
 */
using System.Collections;
using System.Collections.Generic;
using Galbenia.Web.Script.Core;

namespace Galbenia.Web.Script.Content
{
  public abstract class DataAdapter
  {
    private IObjectConverter objectConverter;
    ScriptContext context;

    public abstract void Insert();
    public abstract void Update();
    public abstract void Delete();

    internal void Init( IObjectConverter objectConverter, ScriptContext context )
    {
      this.objectConverter = objectConverter;
      this.context = context;
    }

    protected T ConvertToType<T>(IDictionary<string, object> data)
    {
      return (T)objectConverter.ConvertObjectToType(data, typeof(T));
    }

    public ScriptContext Context
    {
      get { return context; }
    }

    protected IHashObject bn;

    public virtual void SetData(IHashObject data)
    {
      this.bn = data;
    }

    public virtual void ExecuteCommand(string command)
    {}
  }

  public abstract class DataAdapter<T> : DataAdapter
    where T : new()
  {
    protected T data;

    /// <summary>
    /// The generic form stores only the converted T object, so bn stays unset unless base.SetData
    /// is also called.
    /// </summary>
    public override void SetData(IHashObject data)
    {
      this.data = ConvertToType<T>(data);
    }
  }
}
