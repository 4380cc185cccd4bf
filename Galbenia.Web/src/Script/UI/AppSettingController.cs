/*
 * Builds a config id from a ConfigIdCreatorEntity. A null entity gives an empty string; otherwise
 * the id is StringUtils.MD5 of ControlerName, so Controller and PageParams never affect the id.
 */
using Galbenia.Common;//MD5

namespace Galbenia.Web.Script.UI
{
    internal class DefaultGalbeniaConfigIdCreator : IConfigIdCreator
    {
        public string GenerateID(ConfigIdCreatorEntity model)
        {
            if (model == null)
            {
                return string.Empty;
            }

            return StringUtils.MD5(model.ControlerName);

        }

    }

    public class ConfigIdCreatorEntity
    {
        public Controller Controller { get; set; }

        public string ControlerName { get; set; }

        public string PageParams { get; set; }
    }
}
