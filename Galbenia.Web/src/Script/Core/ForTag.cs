/*
 * Loop tags that share Var, IndexVar, Begin, End and Step: ForEachTag walks an evaluated sequence
 * and ForTag counts integers. Both store the current value in the script context before each body
 * run, and both end quietly when the body throws BreakException. End defaults to Int32.MaxValue
 * and Step to 1, so an unset End leaves the range open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Common;

namespace Galbenia.Web.Script.Core
{
  public abstract class CustomForTag : Tag
  {
    protected string var;
    protected string indexVar;
    protected int begin;
    protected int end = Int32.MaxValue;
    protected int step = 1;

    public string Var
    {
      get { return var; }
      set { var = value; }
    }

    public string IndexVar
    {
      get { return indexVar; }
      set { indexVar = value; }
    }

    public int Begin
    {
      get { return begin; }
      set { begin = value; }
    }

    public int End
    {
      get { return end; }
      set { end = value; }
    }

    public int Step
    {
      get { return step; }
      set { step = value; }
    }
  }

  public class ForEachTag : CustomForTag
  {
    private IExpression items;

    public override void DoTag(HtmlTextWriter writer)
    {
      if (items == null)
        throw new MissingAttributeException("Items");

      try
      {
        IEnumerator i = items.EvaluateAsEnumerator(context);

        int index = 0;

        // Skips the first Begin items; index counts positions from 0.
        while (index < begin && i.MoveNext())
        {
          index++;
        }

        // MoveNext runs before the End test, and End is inclusive. With items a,b,c,d,e, Begin 1
        // and Step 2, a is skipped, the body runs for b (index 1) and d (index 3), and c and e are
        // consumed by the step.
        while (i.MoveNext() && index <= end)
        {
          object item = i.Current;

          if (var != null)
          {
            context[var] = item;
          }

          if (indexVar != null)
          {
            context[indexVar] = index;
          }

          bool move = true;

          index++;

          // Moves past Step-1 further items and counts each one in index, so IndexVar keeps the
          // item's true position.
          for (int off = 1; off < step && move; off++)
          {
            if (!i.MoveNext())
            {
              move = false;
            }

            index++;
          }

          InvokeBody(writer);
        }
      }
      catch (BreakException)
      {}
    }

    public IExpression Items
    {
      get { return items; }
      set { items = value; }
    }
  }

  public class ForTag : CustomForTag
	{
    public override void DoTag(HtmlTextWriter writer)
    {
      // Begin 0 with End unset counts as both missing, so a loop starting at 0 must set End.
      if (begin == 0 && end == int.MaxValue)
        throw new MissingAttributeException("Begin、End");

      try
      {
        string varName = var;
        // Var wins when both names are set. For example, Begin 1, End 5 and Step 2 store 1, 3 and
        // 5.
        if (varName == null)
          varName = indexVar;

        for ( int i = begin; i <= end; i += step )
        {
          if (varName != null)
            context[varName] = i;

          InvokeBody(writer);
        }
      }
      catch (BreakException)
      {}
    }
  }
}
