/*
 * Compiles C# source held in a string into an in-memory assembly and runs a class from it. The
 * constructor only stores the name and the assembly references. Subclasses fill m_sFullSource, and
 * Compile turns it into m_CompilerResults. The base Run compiles, creates MyProgram.<name>, casts
 * it to IScript and calls its Run with a fixed CNode.
 */
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ProcessList
{
    public class CScript
    { 
        protected CompilerResults m_CompilerResults;
        protected string m_sName;
        protected string[] m_aReferencedAssemblies;
        protected string m_sFullSource;

        public CScript(string _sName, params string[] _aReferencedAssemblies)
        {
            m_sName = _sName;
            m_aReferencedAssemblies = _aReferencedAssemblies;
            m_sFullSource = string.Empty;
        }

        protected void Compile(string[] _aReferencedAssemblies)
        {
            var providerOptions = new Dictionary<string, string>
            {
                {"CompilerVersion", "v3.5"}
            };
            var provider = new CSharpCodeProvider(providerOptions);
            var compiler = provider.CreateCompiler();

            var cp = new CompilerParameters();
            cp.GenerateInMemory = true;
            cp.GenerateExecutable = false;
            cp.ReferencedAssemblies.AddRange(_aReferencedAssemblies);

            // Compiler errors are not thrown here; they are only written to the console one per
            // line.
            m_CompilerResults = compiler.CompileAssemblyFromSource(cp, m_sFullSource);

            m_CompilerResults.Errors.Cast<CompilerError>().ToList().ForEach(error => Console.WriteLine(error.ErrorText));
        }

        public virtual object Run()
        {
            Compile(m_aReferencedAssemblies);

            // The source must declare this class in namespace MyProgram and implement IScript;
            // otherwise CreateInstance or the as-cast yields null.
            IScript srcObj = m_CompilerResults.CompiledAssembly.CreateInstance("MyProgram." + m_sName) as IScript;
            srcObj.Run(new CNode("OKidoki"));

            // Returns the script object itself, not the value its Run produced.
            return srcObj;
        }
    }
}
