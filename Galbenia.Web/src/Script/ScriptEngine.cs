namespace Galbenia.Web.Script
{
	/// <summary>
	/// ScriptEngine 类为脚本引擎接口
	/// </summary>
	public class ScriptEngine
	{
		/// <summary>
		/// Context belongs to the parser and so is shared by every script this engine compiles and
		/// runs.
		/// </summary>
		private Internal.Parser parser=new Internal.Parser();

		/// <summary>
		/// The last compiled script. Run and the parameterless Run both use it, so a Compile call
		/// must come first.
		/// </summary>
		private IScript script;

		/// <summary>
		/// 编译指定虚拟路径的脚本源代码
		/// </summary>
		public IScript CompileResource(string resourcePath)
		{
			script=parser.ParseResource(resourcePath);
			script=script.Compile();
			return script;
		}

		/// <summary>
		/// 编译指定文件路径的脚本源代码
		/// </summary>
		public IScript Compile(string filename)
		{
			script=parser.Parse(filename);
			script=script.Compile();
			return script;
		}

		/// <summary>
		/// 编译直接指定的脚本代码
		/// </summary>
		public IScript CompileText(string str)
		{
			script=parser.ParseText(str);
			// Stores the compiled script here so that Run uses it.
			script=script.Compile();
			return script;
		}

		/// <summary>
		/// 执行直接指定的脚本代码，并返回运行结果
		/// </summary>
		public string RunText(string str)
		{
			// Stored in the field so that Run executes this text rather than an earlier script.
			script=CompileText(str);
			System.Text.StringBuilder result=new System.Text.StringBuilder();
			Run(result);
			return result.ToString();
		}

		/// <summary>
		/// 执行已经编译过的脚本程序，并将程序输出写到指定的输出缓冲区
		/// </summary>
		public void Run(System.Text.StringBuilder output)
		{
			// Output is always written with indenting enabled.
			script.Run(Context,new HtmlTextWriter(output,true));
		}

		/// <summary>
		/// 执行已经编译的脚本程序，并返回程序输出
		/// </summary>
		public string Run()
		{
			System.Text.StringBuilder output=new System.Text.StringBuilder();
			Run(output);
			return output.ToString();
		}

		/// <summary>
		/// 编译并运行指定文件的脚本，并将运行结果输出到指定的输出缓冲区
		/// </summary>
		public void RunResource(string resourcePath,System.Text.StringBuilder output)
		{
			CompileResource(resourcePath);
			Run(output);
		}

		/// <summary>
		/// 编译并运行指定文件的脚本，并将运行结果返回
		/// </summary>
		public string RunResource(string resourcePath)
		{
			CompileResource(resourcePath);
			return Run();
		}

		/// <summary>
		/// 获得当前脚本执行上下文
		/// </summary>
		public ScriptContext Context
		{
			get
			{
				return parser.Context;
			}
		}
	}//class
}//namespace
