/*
 * Builds one Castle Windsor container on the first Resolve call and serves every later request
 * from it. The Lazy wrapper runs Initialization once. Initialization sets the static builder field
 * and registers the S3 providers when AcSystemType is S3, plus the SQL log provider in every case.
 * It then scans Ac.Business and a system-specific business assembly. The helper methods all write
 * to builder, which Initialization sets first.
 */
using Ac.Core.Config;
using Ac.Core.Db.DbMasterProvider;
using Ac.Core.Session;
using Castle.Windsor;
using System;
using System.IO;
using System.Reflection;


namespace System
{
    public static class IocManager
    {
        private static readonly Lazy<WindsorContainer> container =
            new Lazy<WindsorContainer>(Initialization);
        private static WindsorContainer builder;

        /// <summary>
        ///  初始化
        /// </summary>
        static WindsorContainer Initialization()
        {
            builder = new WindsorContainer();
            OtherRegister();
            // The business assembly is chosen by the first letter of the system type name: S3
            // gives "S", so the scan covers Ac.Business.TypeS.
            string activedName = AppSettings.AcSystemType.ToString().Substring(0, 1);
            RegisterAssemblyNamed("Ac.Business", $"Ac.Business.Type{activedName}");
            return builder;
        }

        /// <summary>
        /// 取得服务
        /// </summary>
        public static T Resolve<T>()
            where T : class
        {
            return container.Value.Resolve<T>();
        }


        /// <summary>
        /// 其他是否的组件
        /// </summary>

        private static void OtherRegister()
        {
            if (AppSettings.AcSystemType == SystemType.S3)
            {
                // Windsor treats the first registration of a service as its default, and these
                // registrations run before the assembly scans.
                builder.Register(Castle.MicroKernel.Registration.Component.For<ISessionProvider>().ImplementedBy<S3SessionProvider>().LifestyleTransient());
                builder.Register(Castle.MicroKernel.Registration.Component.For<IDbMasterProvider>().ImplementedBy<S3DbMasterProvider>().LifestyleTransient());
                RegisterOtherSdk("S3.Sdk.ForAc");
            }
            builder.Register(Castle.MicroKernel.Registration.Component.For<Ac.Core.Db.ISqlLogProvider>().ImplementedBy<Ac.Core.Db.DbSqlLogProvider>().LifestyleTransient());
        }



        /// <summary>
        /// 注册其他SDK
        /// </summary>
        /// <param name="skdFileName"></param>
        private static void RegisterOtherSdk(string skdFileName)
        {
            string skdDllPath = Path.Combine(FileExtension.AssemblyDirectory, $"{skdFileName}.dll");
            // Only the file's existence is checked; Assembly.Load then resolves the assembly by
            // name. A missing file is logged and initialization goes on.
            if (File.Exists(skdDllPath))
            {
                if (Assembly.Load(skdFileName) != null)
                {
                    RegisterAssemblyNamed(skdFileName);
                    LogTools.Info($"注册程序集{skdFileName}.dll成功");
                }
            }
            else
                LogTools.Error($"未找到文件{skdFileName}.dll");
        }

        private static void RegisterAssemblyNamed(params string[] assemblyName)
        {
            foreach (var assemblyItem in assemblyName)
            {
                // Pick takes every type in the assembly. DefaultInterfaces registers each type for
                // the interfaces named after it, such as Foo for IFoo, with a new instance per
                // resolve.
                builder.Register(Castle.MicroKernel.Registration.Classes.FromAssemblyNamed(assemblyItem).Pick().WithService.DefaultInterfaces().LifestyleTransient());
            }
        }

    }
}
