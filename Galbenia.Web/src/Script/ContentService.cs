/*
 * Serves AJAX web methods that re-run one tag of a page script and return only the HTML that a
 * list or custom view produces for an edit, a row command, a page change or a body refresh. Each
 * public method puts its arguments into an interceptor and hands it to RunTag. RunTag finds the
 * tag's TagInfo, re-running the whole script when it is missing. It runs the parent script's
 * controller when the tag is nested, then the tag's own controller, and then the tag script with
 * the interceptor. The interceptor's DoTag gets the view through GetView, calls the view operation
 * and writes the whole body, one row or nothing into the writer whose text RunTag returns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script.UI;
using Galbenia.Web.Script.Internal;
using System.Collections;
using Galbenia.Web.Script.Authentication;
using Galbenia.IO;
using Galbenia.Common;
using Galbenia.Web.Script.Content;

namespace Galbenia.Web.Script {
    public class ContentService : WebService {
        /// <summary>
        /// Returns the added row's HTML, or the whole list body when fullUpdate is set; when the
        /// list has a pager and fullUpdate is false the result is an empty string.
        /// </summary>
        [WebMethod]
        public string ListViewAddRow(string clientId, string scriptPath, IDictionary<string, object> requestParams, HashObject rowData, bool fullUpdate) {
            return RunTag(clientId, scriptPath, requestParams, PageStage.UpdateControlPart, new ListViewAddRowInterceptor(rowData, fullUpdate));
        }

        /// <summary>
        /// Returns the modified row's HTML, or with fullUpdate the re-rendered body; a full update
        /// on a paged list renders nothing, so the result is an empty string.
        /// </summary>
        [WebMethod]
        public string ListViewModifyRow(string clientId, string scriptPath, IDictionary<string, object> requestParams, HashObject rowData, bool fullUpdate) {
            return RunTag(clientId, scriptPath, requestParams, PageStage.UpdateControlPart, new ListViewModifyRowInterceptor(rowData, fullUpdate));
        }

        /// <summary>
        /// keyValue and command go to the view's ExecuteRowCommand; the result is the row
        /// re-rendered from rowData, or the whole body when fullUpdate is set.
        /// </summary>
        [WebMethod]
        public string ListViewExecuteRowCommand(string clientId, string scriptPath, IDictionary<string, object> requestParams, string keyValue, string command, HashObject rowData, bool fullUpdate) {
            return RunTag(clientId, scriptPath, requestParams, PageStage.UpdateControlPart, new ListViewExecuteRowCommandInterceptor(keyValue, command, rowData, fullUpdate));
        }

        /// <summary>
        /// Deleting never renders a row, so without fullUpdate the result is an empty string; with
        /// fullUpdate it is the re-rendered body.
        /// </summary>
        [WebMethod]
        public string ListViewDeleteRow(string clientId, string scriptPath, IDictionary<string, object> requestParams, string keyValue, bool fullUpdate, HashObject otherParams) {
            return RunTag(clientId, scriptPath, requestParams, PageStage.UpdateControlPart, new ListViewDeleteRowInterceptor(keyValue, fullUpdate, otherParams));
        }

        [WebMethod]
        public object[] ListViewUpdatePage(string clientId, string scriptPath, IDictionary<string, object> requestParams, HashObject queryParams, int pageIndex) {
            // The array holds, in order, the body HTML from RunTag, the pager HTML and the pager
            // summary object.
            object[] retValue = new object[3];
            ListViewUpdatePageInterceptor listViewUpdatePageInterceptor = new ListViewUpdatePageInterceptor(queryParams, pageIndex);
            retValue[0] = RunTag(clientId, scriptPath, requestParams, PageStage.UpdateControlPart, listViewUpdatePageInterceptor);
            // The pager values are read only after RunTag, because the interceptor fills them
            // while its DoTag runs inside the tag script.
            retValue[1] = listViewUpdatePageInterceptor.NewPagerHtml;
            retValue[2] = listViewUpdatePageInterceptor.PagerDataSummary;
            return retValue;
        }

        [WebMethod]
        public string CustomViewUpdateBody(string clientId, string scriptPath, IDictionary<string, object> requestParams) {
            // Uses the UpdateControl stage, where the list methods use UpdateControlPart.
            return RunTag(clientId, scriptPath, requestParams, PageStage.UpdateControl, new CustomViewUpdateBodyInterceptor());
        }

        /// <summary>
        /// Base for interceptors that need the tag's TagInfo: RunTag calls SetTagInfo before
        /// running the script, and the subclasses' DoTag pass tagInfo on to GetView, so without
        /// that call GetView would receive a null tagInfo.
        /// </summary>
        private class CustomViewScriptInterceptor : INeedTagInfo {
            protected bool fullUpdate;
            protected TagInfo tagInfo;

            void INeedTagInfo.SetTagInfo(TagInfo tagInfo) {
                this.tagInfo = tagInfo;
            }
        }

        /// <summary>
        /// Receives its TagInfo through the constructor rather than INeedTagInfo, because
        /// ListViewRenderBody creates it during another interceptor's DoTag, outside RunTag.
        /// </summary>
        private class ListViewRenderBodyInterceptor : IScriptInterceptor {
            TagInfo tagInfo;

            public ListViewRenderBodyInterceptor(TagInfo tagInfo) {
                this.tagInfo = tagInfo;
            }

            public void DoTag(HtmlTextWriter writer, ITag tag) {
                // 绘制所有行
                IListView view = GetListView(tag, tagInfo);
                view.RenderBody(writer);
            }
        }

        private class ListViewAddRowInterceptor : CustomViewScriptInterceptor, IScriptInterceptor {
            IHashObject rowData;

            public ListViewAddRowInterceptor(IHashObject rowData, bool fullUpdate) {
                this.rowData = rowData;
                this.fullUpdate = fullUpdate;
            }

            public void DoTag(HtmlTextWriter writer, ITag tag) {
                // 增加一行
                IListView view = GetListView(tag, tagInfo);
                view.AddRow(rowData);
                // The row is added before any rendering, so both the full body and the single row
                // show the new data.
                if (fullUpdate) {
                    // 全刷
                    ListViewRenderBody(tag.Context, writer, tagInfo);
                    return;
                }
                // Returning here leaves the writer empty, so RunTag returns an empty string.
                if (view.HasPager) {
                    // 有分页时不刷新增加的行
                    return;
                }
                // 仅刷新增加的行
                view.RenderRow(writer, rowData);
            }
        }

        private class ListViewModifyRowInterceptor : CustomViewScriptInterceptor, IScriptInterceptor {
            IHashObject rowData;

            public ListViewModifyRowInterceptor(IHashObject rowData, bool fullUpdate) {
                this.rowData = rowData;
                this.fullUpdate = fullUpdate;
            }

            public void DoTag(HtmlTextWriter writer, ITag tag) {
                // 修改一行
                IListView view = GetListView(tag, tagInfo);
                view.ModifyRow(rowData);
                // Unlike adding, a full update on a paged list writes nothing at all; without a
                // pager the body is re-rendered after ModifyRow.
                if (fullUpdate) {
                    // 全刷
                    if (!view.HasPager) {
                        ListViewRenderBody(tag.Context, writer, tagInfo);
                    }
                    return;
                }
                // 仅刷新修改的行
                view.RenderRow(writer, rowData);
            }
        }

        private class ListViewExecuteRowCommandInterceptor : CustomViewScriptInterceptor, IScriptInterceptor {
            object keyValue;
            string command;
            IHashObject rowData;

            public ListViewExecuteRowCommandInterceptor(object keyValue, string command, IHashObject rowData, bool fullUpdate) {
                this.keyValue = keyValue;
                this.command = command;
                this.rowData = rowData;
                this.fullUpdate = fullUpdate;
            }

            public void DoTag(HtmlTextWriter writer, ITag tag) {
                // 执行行命令
                IListView view = GetListView(tag, tagInfo);
                view.ExecuteRowCommand(keyValue, command, rowData);
                if (fullUpdate) {
                    // 全刷
                    ListViewRenderBody(tag.Context, writer, tagInfo);
                    return;
                }
                // 仅刷新该行
                view.RenderRow(writer, rowData);
            }
        }

        private class ListViewDeleteRowInterceptor : CustomViewScriptInterceptor, IScriptInterceptor {
            object keyValue;
            IHashObject otherParams;

            public ListViewDeleteRowInterceptor(object keyValue, bool fullUpdate, IHashObject otherParams) {
                this.keyValue = keyValue;
                this.fullUpdate = fullUpdate;
                this.otherParams = otherParams;
            }

            public void DoTag(HtmlTextWriter writer, ITag tag) {
                // 删除一行
                IListView view = GetListView(tag, tagInfo);
                view.DeleteRow(keyValue, otherParams);
                // Without fullUpdate nothing is written and the web method returns an empty
                // string.
                if (fullUpdate) {
                    // 全刷
                    ListViewRenderBody(tag.Context, writer, tagInfo);
                }
            }
        }

        private class ListViewUpdatePageInterceptor : CustomViewScriptInterceptor, IScriptInterceptor {
            IHashObject queryParams;
            int pageIndex;

            string newPagerHtml;
            object pagerDataSummary;

            public ListViewUpdatePageInterceptor(IHashObject queryParams, int pageIndex) {
                this.queryParams = queryParams;
                this.pageIndex = pageIndex;
            }

            public void DoTag(HtmlTextWriter writer, ITag tag) {
                // 更新分页
                IListView view = GetListView(tag, tagInfo);
                // The pager HTML is captured in its own builder through subWriter while the rows
                // go to the main writer, so the two come back as separate results.
                StringBuilder sb = new StringBuilder();
                HtmlTextWriter subWriter = new HtmlTextWriter(sb, false);
                // pagerDataSummary is filled through the out parameter and later read through
                // PagerDataSummary.
                view.UpdatePage(writer, subWriter, queryParams, pageIndex, out pagerDataSummary);
                newPagerHtml = sb.ToString();
            }

            public object PagerDataSummary {
                get { return pagerDataSummary; }
            }

            public string NewPagerHtml {
                get { return newPagerHtml; }
            }
        }

        private class CustomViewUpdateBodyInterceptor : CustomViewScriptInterceptor, IScriptInterceptor {
            public void DoTag(HtmlTextWriter writer, ITag tag) {
                // Works on any tag implementing ICustomView, not only on list views.
                ICustomView view = GetView<ICustomView>(tag, tagInfo);
                view.RenderBody(writer);
            }
        }

        /// <summary>
        /// Lets RunTag give TagInfo to an interceptor without knowing its concrete type.
        /// </summary>
        private interface INeedTagInfo {
            void SetTagInfo(TagInfo tagInfo);
        }

        #region 辅助函数
        /// <summary>
        /// Throws only when ScriptHandler.InvokeController reports failure: a non-null check gives
        /// a session-timeout InvalidOperationException, otherwise a non-null error becomes a plain
        /// Exception; a failure with both null returns silently.
        /// </summary>
        static void InvokeController(ScriptContext scriptContext) {
            string check;
            string error;
            bool pageReloaded;
            if (!ScriptHandler.InvokeController(scriptContext, out check, out error, out pageReloaded)) {
                if (check != null) {
                    throw new InvalidOperationException("会话超时，请重新登录。");
                }
                if (error != null) {
                    throw new Exception(error);
                }
            }
        }

        /// <summary>
        /// When the tag is not found, the whole script is re-run to register its tags again and the
        /// lookup is retried once; if the tag is still missing, CheckTagInfo throws.
        /// </summary>
        private TagInfo GetTagInfo(string clientId, string scriptPath, IDictionary<string, object> requestParams) {
            TagInfo tagInfo = TagScript.FindTagInfo(clientId);
            if (tagInfo == null) {
                // 会话失效，重建会话
                RerunScript(scriptPath, requestParams);
                tagInfo = TagScript.FindTagInfo(clientId);
                CheckTagInfo(tagInfo, clientId);
            }
            return tagInfo;
        }

        private static TagInfo CheckTagInfo(TagInfo tagInfo, string clientId) {
            if (tagInfo == null) {
                throw new InvalidOperationException("找不到标签 " + clientId);
            }
            return tagInfo;
        }

        /// <summary>
        /// Unlike the private overload, this never re-runs the script; a missing tag throws at
        /// once.
        /// </summary>
        internal static TagInfo GetTagInfo(string clientId) {
            return CheckTagInfo(TagScript.FindTagInfo(clientId), clientId);
        }

        /// <summary>
        /// Runs the page script at the UpdateControlPart stage only for its side effects, such as
        /// registering TagInfo again; nothing it writes is returned.
        /// </summary>
        private void RerunScript(string scriptPath, IDictionary<string, object> requestParams) {
            ScriptContext scriptContext = new ScriptContext() {
                HttpContext = HttpContext,
                RequestParams = requestParams
            };
            scriptContext.PageInfo.Init(scriptPath);
            scriptContext.InitPageStage(PageStage.UpdateControlPart);
            InvokeController(scriptContext);

            HtmlTextWriter htmlOutput = new HtmlTextWriter(null, false);
            ScriptHandler.RunScript(scriptContext, htmlOutput);
        }

        /// <summary>
        /// The parent controller runs before the tag's context is built, because the tag's
        /// RunParams are taken from the parent context by name; the tag's own controller runs
        /// before the tag script.
        /// </summary>
        private string RunTag(string clientId, string scriptPath, IDictionary<string, object> requestParams, PageStage pageState, IScriptInterceptor interceptor) {
            TagInfo tagInfo = GetTagInfo(clientId, scriptPath, requestParams);
            ScriptContext scriptContext = null;
            // A tag inside a nested script has a ParentScriptPath; the parent page is set up at
            // the RunPagePart stage and its controller invoked, so its values exist for the child.
            if (tagInfo.ParentScriptPath != null) {
                scriptContext = new ScriptContext();
                scriptContext.HttpContext = HttpContext;
                scriptContext.RequestParams = requestParams;
                scriptContext.PageInfo.Init(tagInfo.ParentScriptPath);
                scriptContext.InitPageStage(PageStage.RunPagePart);
                InvokeController(scriptContext);
            }
            ScriptContext tagContext = new ScriptContext();
            tagContext.HttpContext = HttpContext;
            tagContext.RequestParams = requestParams;
            tagContext.PageInfo.Init(tagInfo.ScriptPath);
            // The stage comes from the calling web method, and the control id is the last part of
            // clientId.
            tagContext.InitPageStage(pageState, GetControlId(clientId));
            if (scriptContext != null) {
                tagContext.Parent = scriptContext;
                if (tagInfo.ParentRunParamsName != null) {
                    tagContext.RunParams = scriptContext[tagInfo.ParentRunParamsName];
                }
            }

            InvokeController(tagContext);

            StringBuilder sb = new StringBuilder();
            HtmlTextWriter writer = new HtmlTextWriter(sb, false);
            // SetTagInfo must come before Run, because DoTag reads tagInfo as soon as the script
            // reaches the tag.
            if (interceptor is INeedTagInfo) {
                ((INeedTagInfo)interceptor).SetTagInfo(tagInfo);
            }
            tagInfo.TagScript.Run(tagContext, writer, interceptor);
            return sb.ToString();
        }

        /// <summary>
        /// clientId must split on '$' into exactly three parts; for example "p$s$grid1" gives
        /// "grid1", while "s$grid1" throws.
        /// </summary>
        private static string GetControlId(string clientId) {
            string[] ss = clientId.Split('$');
            if (ss.Length != 3) {
                throw new InvalidOperationException("clientId 不对：" + clientId);
            }
            return ss[2];
        }

        /// <summary>
        /// Reuses the caller's context for a second pass: the stage switches to UpdateControl and
        /// the controller is re-initialized. The tag script then runs again with a render-body
        /// interceptor that writes the whole body into the caller's writer.
        /// </summary>
        private static void ListViewRenderBody(ScriptContext scriptContext, HtmlTextWriter writer, TagInfo tagInfo) {
            scriptContext.InitPageStage(PageStage.UpdateControl);
            scriptContext.PageInfo.Controller.Initialize();
            tagInfo.TagScript.Run(scriptContext, writer, new ListViewRenderBodyInterceptor(tagInfo));
        }

        private static IListView GetListView(ITag tag, TagInfo tagInfo) {
            return GetView<IListView>(tag, tagInfo);
        }

        /// <summary>
        /// 一般来讲客户端的 id 和客户端的 clientId 是一样的。但是当这个控件在两级嵌套的 f:Script 里时，它的 clientId 是两级加一级为后缀。
        /// 可以直接修改 WebControl 的基类，给它加一个 override UniqueID 属性，并修改里面的 id.Length > 0。
        /// 但是这样会导致只要渲染时生成的 clientId 和按 id 生成的 clientId 不一样的控件都能收到 Ajax 事件。
        /// </summary>
        private static T GetView<T>(ITag tag, TagInfo tagInfo) {
            // The tag must implement T, and because of the cast below it must also be a
            // WebControl; otherwise an InvalidOperationException or an InvalidCastException is
            // thrown.
            if (!(tag is T)) {
                throw new InvalidOperationException(tag.GetType().Name + " 没有实现 " + typeof(T).Name + " 接口");
            }
            WebControl control = (WebControl)tag;
            string clientId = tagInfo.TagScript.ClientID;
            string[] idSegs = clientId.Split('$');
            // The control's ID is the last '$' segment of the script's client id, so "p$s$grid1"
            // gives ID "grid1", while the full string becomes its client id.
            control.ID = idSegs[idSegs.Length - 1];
            // 将外层脚本生成的 client id 给控件
            control.SetClientID(clientId);
            // A new PageTag sharing the control's context becomes the control's root for this
            // update.
            PageTag pageTag = new PageTag();
            pageTag.Context = control.Context;
            control.Root = pageTag;

            // The BeforeUpdate hook runs after the ids and the root are set, just before the view
            // is handed back.
            if (tag is ICustomViewBeforeUpdate) {
                ((ICustomViewBeforeUpdate)tag).BeforeUpdate();
            }
            return (T)tag;
        }
        #endregion
    }
}
