/*
 * Produces embedded markup from EmbeddedQQ and EmbeddedAliIM objects. A null tag yields both, and
 * a tag yields one per non-empty QQ or AliIM value. The results come either as a name-to-HTML
 * dictionary or as one string joined with IMSpacer spans.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Galbenia.Web.Script.UI
{
    internal class RunEmbeddedIM
    {
        private  IMStatusTag imStatusTag;
        private WeakReference outputHash = new WeakReference(null);


        public RunEmbeddedIM(IMStatusTag imStatusTag)
        {
            this.imStatusTag = imStatusTag;
        }


        /// <summary>
        /// A lazy iterator, so each object is created only when the caller advances it, QQ first
        /// and then AliIM.
        /// </summary>
        private IEnumerator<IEmbeddedIM> createNewEmbeddedObj()
        {
            if (imStatusTag == null || !string.IsNullOrEmpty(imStatusTag.QQ))
            {
                yield return new EmbeddedQQ(imStatusTag);
            }

            if (imStatusTag == null || !string.IsNullOrEmpty(imStatusTag.AliIM))
            {
                yield return new EmbeddedAliIM(imStatusTag);
            }
 

        }

        public Dictionary<string, string> GetIMHash()
        {
            Dictionary<string, string> items = new Dictionary<string, string>();
            var etor = createNewEmbeddedObj();
            while (etor.MoveNext())
            {
                IEmbeddedIM obj = etor.Current;
                // Dictionary.Add throws if two objects report the same IMName.
                items.Add(obj.IMName, obj.GeneratorEmbeddedHtml());
            }

            return items;
        }

        public string RenderHTML()
        {
            StringBuilder res = new StringBuilder();

            var etor = createNewEmbeddedObj();
            var flag = 0;
            while (etor.MoveNext())
            {
                // flag counts the snippets already written, so the spacer goes only between
                // snippets. Two snippets give snippet, spacer, snippet, and none gives an empty
                // string.
                if (flag > 0)
                {
                    res.Append("<span class='IMSpacer'></span>");
                }

                res.Append(etor.Current.GeneratorEmbeddedHtml());
                flag++;
            }

            return res.ToString();
        }
    }
}
