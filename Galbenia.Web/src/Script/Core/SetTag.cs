/*
 * Assigns a value either to a context variable (Var) or to a named property or dictionary key of a
 * Target object. The value comes from the Value expression, with DefaultValue substituted when the
 * result is null or empty. Without Value, the rendered body text is used instead.
 */
using System.Web;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Common;

namespace Galbenia.Web.Script.Core
{
  public class SetTag : Tag
  {
    private string var;
    private IExpression value;
    private IExpression defaultValue;
    private object target;
    private string property;

    public string Var
    {
      get { return var; }
      set { var = value; }
    }

    public IExpression Value
    {
      get { return value; }
      set { this.value = value; }
    }

    public IExpression DefaultValue
    {
      get { return defaultValue; }
      set { defaultValue = value; }
    }

    public object Target
    {
      get { return target; }
      set { target = value; }
    }

    public string Property
    {
      get { return property; }
      set { property = value; }
    }

    public override void DoTag(HtmlTextWriter writer)
    {
      // Var excludes Target and Property; without Var, both Target and Property are required.
      if (var != null)
      {
        if (target != null || property != null)
          throw new ScriptTagException("The 'target' and 'property' attributes cannot be used in combination with the 'var' attribute");
      }
      else
      {
        if (target == null)
          throw new ScriptTagException("Either a 'var' or a 'target' attribute must be defined for this tag");

        if (property == null)
          throw new ScriptTagException("The 'target' attribute requires the 'property' attribute");
      }

      object val = null;

      if (this.value != null)
      {
        val = value.Evaluate(this.context);

        if (defaultValue != null && IsEmpty(val))
          val = defaultValue.Evaluate(this.context);
      }
      else
      {
        // Without Value the body text is used and DefaultValue is ignored.
        val = GetBodyText(writer.Indenting);
      }

      if (var != null)
      {
        context[var] = val;
      }
      else
      {
        SetPropertyValue(target, property, val);
      }
    }

    /// <summary>
    /// Only null and "" count as empty; " " or 0 do not trigger DefaultValue.
    /// </summary>
    protected bool IsEmpty(object value)
    {
      if (value == null)
        return true;

      return ( value is string && ((string)value).Length == 0 );
    }

    protected void SetPropertyValue(object target, string property, object value)
    {
      // For a dictionary the key is assigned, so setting a key that already exists overwrites it.
      if (target is IDictionary)
      {
        ((IDictionary)target)[property] = value;
        return;
      }
      
      // Any target that is not a dictionary has the property set by name through reflection.
      ReflectionUtils.SetPropValue(target, property, value);
    }
  }
}
