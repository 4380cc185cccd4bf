/*
 * Holds the gspx resource extension constant, written with its leading dot.
 */
using System.Web;

namespace Galbenia.Web.Handlers
{
	public static class ResourceExtension
	{
		public const string Gspx = ".gspx";
	}
}
