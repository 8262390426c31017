/*
 * Compiles source text at run time into an in-memory library with a CodeDom provider and can
 * create an instance of a named class from it. GetAssembly sets up the compiler and adds the
 * references. It turns any compile error into a DynamicClassErrorException that carries the full
 * results. GetClassFrom chains compilation and instantiation.
 */
using System;
using System.CodeDom.Compiler;

namespace DynamicCodes
{
    public class DynamicClass
    {
        public static System.Reflection.Assembly GetAssembly(string Code, string Provider)
        {
            // An empty provider name falls back to C#, while a null one is passed on unchanged.
            if (Provider == "") Provider = "csharp";
            CompilerParameters Param = new System.CodeDom.Compiler.CompilerParameters();
            Param.GenerateExecutable = false;
            Param.GenerateInMemory = true;
            Param.CompilerOptions = "/optimize";
            // References are resolved from the directory holding the executing assembly, with a
            // trailing separator so file names can be appended directly.
            string localpath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + System.IO.Path.DirectorySeparatorChar;
            Param.ReferencedAssemblies.Add(localpath + "TemplateObjet.dll");
            Param.ReferencedAssemblies.Add(localpath + "DynamicCodes.dll");


            CodeDomProvider cs = CodeDomProvider.CreateProvider(Provider);
            CompilerResults Result = cs.CompileAssemblyFromSource(Param, new string[] { Code });
            if (Result.Errors.Count > 0)
            {
                string T = "";
                // Every error is appended as "L<line>, <number>, '<text>;" into a single message
                // string.
                foreach (CompilerError err in Result.Errors)
                    T += "L" + err.Line + ", " + err.ErrorNumber + ", '" + err.ErrorText + ";";
                throw new DynamicClassErrorException(Result, T);
            }
            return Result.CompiledAssembly;
        }

        public static object GetClassFrom(string Class, string Code, string Provider)
        {
            System.Reflection.Assembly Asm = GetAssembly(Code, Provider);
            if (Asm != null) return Asm.CreateInstance(Class); else return null;
        }

        public class DynamicClassErrorException : Exception
        {
            public readonly CompilerResults CompileResults;

            internal DynamicClassErrorException(CompilerResults CompileResults, string Txt)
                : base(Txt)
            {
                this.CompileResults = CompileResults;
            }
        }
    }
}
