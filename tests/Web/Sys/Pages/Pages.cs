using System;
using Galbenia.Web.Models;
using Galbenia.Web.Script;

namespace Web.Tests.Sys.Pages
{
    /// <summary>Sales by month as the application's chart data source gives them.</summary>
    [System.Serializable]
    public class SalesChartSource : ChartDataSource
    {
        public SalesChartSource()
        {
            ChartItem tea = AddItem("Tea");
            tea.AddCoordinate("Jan", 12.0);
            tea.AddCoordinate("Feb", 30.5);
            ChartItem cups = AddItem("Cups");
            cups.AddCoordinate("Jan", 7.0);
            cups.AddCoordinate("Feb", 4.0);
        }
    }

    public class ChartPage : Page
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["sales"] = new SalesChartSource();
        }
    }

    /// <summary>Order lines in the rows-and-fields shape the data helpers give a grid.</summary>
    [Serializable]
    public class OrderLines : PagerDataSource
    {
        public override int GetItemCount() { return 2; }

        public override object GetItemList(int first, int count)
        {
            return new _ScriptDbItemList
            {
                fields = new[] { "name", "price", "rate", "due", "kind" },
                rows = new object[]
                {
                    new object[] { "Tea", 12.345m, 12.5m, new DateTime(2024, 3, 1, 9, 30, 0), 5 },
                    new object[] { "Cup", 3m, 100m, new DateTime(2024, 3, 2), 1 }
                }
            };
        }
    }

    public class GridPage : Page
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["lines"] = new OrderLines();
        }
    }
}
