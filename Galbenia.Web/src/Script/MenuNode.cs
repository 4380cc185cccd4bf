/*
 * Describes a menu as a tree of plain property holders: each MenuNode owns its own child list and
 * carries text, icon, click handler, navigation target, shortcut, action name and parameters for
 * the code that renders it.
 */
using System.Collections.Generic;
using Galbenia.Web.Script.Content;
using Galbenia.Json;

namespace Galbenia.Web.Script {
    public class MenuNode {
        private string text;

        private object param;
        private string icon;
        private string showPage;
        /// <summary>
        /// Nodes are enabled unless Enabled is set to false.
        /// </summary>
        private bool enabled = true;
        private string navigateUrl;
        private bool beginGroup;
        private string onClick;
        private Shortcut shortcut;
        /// <summary>
        /// ActionName starts empty rather than null.
        /// </summary>
        private string actionName = string.Empty;

        /// <summary>
        /// Each node gets its own collection, and ChildNodes has no setter, so the list is never
        /// null and children are added through it or through AddChild.
        /// </summary>
        private MenuNodeCollection childNodes = new MenuNodeCollection();
        public MenuNodeCollection ChildNodes {
            get { return childNodes; }
        }
        public void AddChild(MenuNode childNode) {
            this.childNodes.Add(childNode);
        }

        /// <summary>
        /// The constructors chain, each adding one value; the four-argument form takes the icon
        /// second but assigns it last.
        /// </summary>
        public MenuNode(string text) {
            this.text = text;
        }

        public MenuNode(string text, object param)
            : this(text) {
            this.param = param;
        }

        public MenuNode(string text, object param, string onClick)
            : this(text, param) {
            this.onClick = onClick;
        }

        public MenuNode(string text, string icon, object param, string onClick)
            : this(text, param, onClick) {
            this.icon = icon;
        }

        public string Text {
            get { return text; }
            set { text = value; }
        }

        public string Icon {
            get { return icon; }
            set { icon = value; }
        }

        public string ShowPage {
            get { return showPage; }
            set { showPage = value; }
        }

        public string NavigateUrl {
            get { return navigateUrl; }
            set { navigateUrl = value; }
        }

        public bool BeginGroup {
            get { return beginGroup; }
            set { beginGroup = value; }
        }

        public string CssClass {
            get;
            set;
        }

        public object Param {
            get { return param; }
            set { param = value; }
        }

        public Shortcut Shortcut {
            get { return shortcut; }
            set { shortcut = value; }
        }

        public bool Enabled {
            get { return enabled; }
            set { enabled = value; }
        }

        public string OnClick
        {
            get { return onClick; }
            set { onClick = value; }
        }

        public string ActionName {
            get { return actionName; }
            set { actionName = value; }
        }

        public IHashObject ActionExecuteParam {
            get;
            set;
        }
    }

    /// <summary>
    /// Gives a node with fixed text and no parameter.
    /// </summary>
    public class RootMenuNode : MenuNode {
        public RootMenuNode()
            : base("根") {
        }
    }

    /// <summary>
    /// A named List&lt;MenuNode&gt; with no members added.
    /// </summary>
    public class MenuNodeCollection : List<MenuNode> {
    }
}
