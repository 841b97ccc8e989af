using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace Tests
{
    /// <summary>
    /// Runs a test body in a fresh world: the stand-ins, the framework, the game, the player and
    /// this test assembly loaded anew, so every static starts again, with saved data in a new
    /// folder or in the folder an earlier run returned. The body must capture no local variables.
    /// </summary>
    public static class World
    {
        static readonly string[] Own = { "Stubs", "NorriLix", "Game", "Player", "Tests" };

        public static string Run(Action body, string dataDir = null)
        {
            dataDir = dataDir ?? Directory.CreateTempSubdirectory("game-test").FullName;
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
            var context = new Context();
            try
            {
                var tests = context.LoadFromAssemblyPath(typeof(World).Assembly.Location);
                var method = (MethodInfo)tests.ManifestModule.ResolveMethod(body.Method.MetadataToken);
                object target = method.IsStatic ? null : Activator.CreateInstance(method.DeclaringType, true);
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                context.Unload();
            }
            return dataDir;
        }

        class Context : AssemblyLoadContext
        {
            public Context() : base(true)
            {
            }

            protected override Assembly Load(AssemblyName name)
            {
                if (!Own.Contains(name.Name))
                    return null;
                return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
            }
        }
    }
}
