/*
 * Plain containers for report styling. ReportStyles holds a list of ReportStyle entries, and each
 * entry names a report and holds a list of ReportStyleItem name and content pairs.
 */
using System.Collections.Generic;

namespace Galbenia.Web.Script
{
    public class ReportStyleItem
    {
        public ReportStyleItem()
        { }

        public ReportStyleItem(string styleName, string styleContent)
        {
            this.StyleName = styleName;
            this.StyleContent = styleContent;
        }

        public string StyleName { get; set; }
        public string StyleContent { get; set; }

    }

    public class ReportStyleCollection : List<ReportStyleItem>
    {
        public ReportStyleCollection()
        {

        }
    }

    public class ReportStyle
    {
        /// <summary>
        /// Created with the instance and exposed without a setter, so callers add to it rather than
        /// replace it.
        /// </summary>
        ReportStyleCollection styleCollection = new ReportStyleCollection();

        public ReportStyle()
        { }

        /// <summary>
        /// Seeds the list with one item, and a null item is added as it is.
        /// </summary>
        public ReportStyle(string reportName, ReportStyleItem reportStyleItem)
        {
            this.ReportName = reportName;
            this.styleCollection.Add(reportStyleItem);
        }

        public string ReportName { get; set; }
        public ReportStyleCollection StyleCollection
        {
            get
            {
                return styleCollection;
            }
        }
    }

    public class ReportStylesCollection : List<ReportStyle>
    {
        public ReportStylesCollection()
        { }
    }

    public class ReportStyles
    {
        ReportStylesCollection styles = new ReportStylesCollection();

        public ReportStyles()
        { }

        /// <summary>
        /// Seeds the styles list with one report.
        /// </summary>
        public ReportStyles(ReportStyle reportStyle)
        {
            this.styles.Add(reportStyle);
        }

        public ReportStylesCollection Styles
        {
            get { return styles; }
        }
    }

}
