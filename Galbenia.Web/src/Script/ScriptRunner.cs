/*
 * Runs scripts outside the HTTP handler. Each entry point creates a new Parser, parses a file,
 * embedded resource or text, and DoRun compiles and runs the result into a StringBuilder. Nothing
 * here is cached.
 */
namespace Galbenia.Web.Script
{
    using System;
	using System.IO;
    using System.Text;
    using Galbenia.Exceptions;
    using Galbenia.Web.Utils;
    using Galbenia.Web.Script.Internal;
    using System.Xml.Schema;
    using System.Web;

    public static class ScriptRunner
    {
        /// <summary>
        /// The script runs with whatever Context the parser holds, and the writer's second argument
        /// is always true.
        /// </summary>
        private static void DoRun(IScript script, Parser parser, StringBuilder output)
        {
            script = script.Compile();
            script.Run(parser.Context, new HtmlTextWriter(output, true));
        }

        public static void Run(string inputFilename, StringBuilder output)
        {
            // Relative paths are resolved against the application base directory; for example,
            // "pages/a.gspx" becomes that directory combined with "pages/a.gspx".
            if (!Path.IsPathRooted(inputFilename))
            {
                inputFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, inputFilename);
            }

            Parser parser = new Parser();
            DoRun(parser.Parse(inputFilename), parser, output);
        }

        public static void RunResource(string resourcePath, StringBuilder output)
        {
            Parser parser = new Parser();
            DoRun(parser.ParseResource(resourcePath), parser, output);
        }

        public static void RunText(string filename, string text, StringBuilder output)
        {
            Parser parser = new Parser();
            parser.Filename = filename;
            DoRun(parser.ParseText(text), parser, output);
        }

        /// <summary>
        /// Convenience overload that returns the output of the other RunText as a string.
        /// </summary>
        public static string RunText(string filename, string text)
        {
            StringBuilder sb = new StringBuilder();
            RunText(filename, text, sb);
            return sb.ToString();
        }
    }
}
