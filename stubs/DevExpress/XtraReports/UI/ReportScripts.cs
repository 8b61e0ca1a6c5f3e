// Stand-in for DevExpress XtraReports scripts (not served by any registry): a report's
// ScriptsSource is compiled with the C# CodeDom provider into a class whose methods are the
// handlers (once per script source); each print gets a new instance of it, and the report and its
// controls run the handlers their Scripts name: BeforePrint, SummaryCalculated,
// DataSourceRowChanged and ParametersRequestBeforeShow/Submit. Scripts run only when the global
// ScriptPermissionManager allows them, as XtraReports requires.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.Security;

namespace DevExpress.XtraReports.UI
{
    public class TextFormatEventArgs : EventArgs
    {
        public TextFormatEventArgs(string format, object value)
        {
            Format = format;
            Value = value;
        }

        public string Format { get; }
        public object Value { get; }
        public string Text { get; set; }
    }

    public class DataSourceRowEventArgs : EventArgs
    {
        public DataSourceRowEventArgs(int currentRow, int rowCount)
        {
            CurrentRow = currentRow;
            RowCount = rowCount;
        }

        public int CurrentRow { get; }
        public int RowCount { get; }
    }

    public partial class XtraReport
    {
        static readonly Dictionary<string, Type> compiledScripts = new Dictionary<string, Type>();
        object scripts;

        /// <summary>A new instance of the compiled ScriptsSource (null without scripts, or when scripts are not allowed).</summary>
        void StartScripts()
        {
            scripts = null;
            if (string.IsNullOrWhiteSpace(ScriptsSource) || ScriptPermissionManager.GlobalInstance?.ExecutionMode != ExecutionMode.Unrestricted)
                return;
            Type type;
            lock (compiledScripts)
                if (!compiledScripts.TryGetValue(ScriptsSource, out type))
                    compiledScripts[ScriptsSource] = type = Compile(ScriptsSource);
            scripts = Activator.CreateInstance(type);
        }

        static Type Compile(string source)
        {
            var parameters = new CompilerParameters { GenerateInMemory = true };
            parameters.ReferencedAssemblies.AddRange(new[] { "System.dll", "System.Drawing.dll", typeof(XtraReport).Assembly.Location });
            using (var provider = new Microsoft.CSharp.CSharpCodeProvider())
            {
                CompilerResults results = provider.CompileAssemblyFromSource(parameters, "public class ReportScripts {\n" + source + "\n}");
                if (results.Errors.HasErrors)
                    throw new InvalidOperationException("The report's scripts do not compile: " + string.Join("; ", results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => e.ErrorText)));
                return results.CompiledAssembly.GetType("ReportScripts");
            }
        }

        /// <summary>Runs the script handler of that name (nothing when none is named or scripts do not run).</summary>
        internal void RunScript(string handler, object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(handler) || scripts == null)
                return;
            MethodInfo method = scripts.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                throw new MissingMethodException("ReportScripts", handler);
            method.Invoke(scripts, new[] { sender, e });
        }

        /// <summary>The parameters request of a preview: no parameters panel here, so the values as they stand are submitted.</summary>
        internal void RequestParameterValues()
        {
            var args = new ParametersRequestEventArgs(Parameters.Where(p => p.Visible).Select(p => new DevExpress.XtraReports.Parameters.ParameterInfo(p)).ToArray());
            if (!RequestParameters || args.ParametersInformation.Length == 0)
                return;
            StartScripts();
            RunScript(Scripts.OnParametersRequestBeforeShow, this, args);
            RunScript(Scripts.OnParametersRequestSubmit, this, args);
        }
    }
}

namespace DevExpress.XtraReports.Parameters
{
    public class ParameterInfo
    {
        public ParameterInfo(Parameter parameter) { Parameter = parameter; }
        public Parameter Parameter { get; }
    }

    public class ParametersRequestEventArgs : EventArgs
    {
        public ParametersRequestEventArgs(ParameterInfo[] parametersInformation) { ParametersInformation = parametersInformation; }
        public ParameterInfo[] ParametersInformation { get; }
    }
}
