using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Reflection;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Microsoft.CSharp;

namespace WebAlvetor.TaskGarden.Core {
  /// <summary>
  /// Helper class used to generate small executables in which to run .net code.
  /// </summary>
  static class ProcessGenerator {
    // ProcessGenerator is an internal class which is used when we need a separate process
    // to execute code (like when converting a specific file to SWF within a Batch).
    // 
    // The problem is that since .net 2.0, Microsoft has made it difficult, if not impossible,
    // to execute a method within the currently loaded assembly.
    // 
    // So to make it happen, ProcessGenerator generates an executable which calls the method
    // we want ('System.AppDomain.CurrentDomain.ExecuteAssemblyByName' will not let us 
    // execute an assembly which is already loaded in the current process).

    // ProcessGenerator can optionally target a different Platform (CPU) and even a different
    // Framework (to support .net 3.5 and lower).
    // It can also use different loading strategies, via LoadingStrategy.

    // By default, the generated executable loads itself from a path in kLocalInvokerLoadFrom, 
    // but it can also load itself from bytes in the executable, via kLocalInvokerLoadBytes.

    const string kLocalInvokerProcessSource =
      "using System;" +
      "using System.IO;" +
      "using System.Reflection;" +
      "static class Program{{" +
      "  static void Main(string[] args){{" +
      "    Assembly asm = null;" +
      "    {0}" +
      "    Type type = asm.GetType(@\"{1}\");" +
      "    MethodInfo method = type.GetMethod(@\"{2}\"," +
      "    BindingFlags.NonPublic | BindingFlags.Public |" +
      "    BindingFlags.InvokeMethod | BindingFlags.Static);" +
      "    method.Invoke(null, new object[]{{args}});" +
      "  }}" +
      "}}";

    /// <summary>
    /// The path goes inside a verbatim literal, so backslashes in it need no escaping.
    /// </summary>
    const string kLocalInvokerLoadFrom = "asm = Assembly.LoadFrom(@\"{0}\");";
    const string kLocalInvokerLoadBytes = "asm = Assembly.Load(File.ReadAllBytes(@\"{0}\"));";

    const string kCompilerOptionsCommon = " /t:winexe /errorreport:none " +
      " /nowarn:1607 " +
      "";

    /// <summary>
    /// /t:winexe builds an executable that opens no console window.
    /// </summary>
    const string kCompilerOptions = " /t:winexe /errorreport:none " +
      " /nowarn:1607 " +
      " /o+" +
      " /checked- " +
      "";

    /// <summary>
    /// Returns an empty string for an empty collection, otherwise one line per entry.
    /// </summary>
    static string ConcatErrors(CompilerErrorCollection errs) {
      if (errs.Count == 0)
        return "";

      var sb = new StringBuilder();
      foreach (CompilerError err in errs)
        sb.AppendLine(err.ToString());
      return sb.ToString();
    }

    static string PlatformToString(Platform platform) {
      switch (platform) {
        case Platform.Current: {
          // A 32-bit process asks for x86 so the child keeps its bitness; a 64-bit one gets
          // anycpu, which runs as 64-bit on a 64-bit OS.
          if (IntPtr.Size == 4)
            return "x86";
          else
            return "anycpu";
        }
        case Platform.AnyCpu:
          return "anycpu";
        case Platform.x64:
          return "x64";
        case Platform.x86:
          return "x86";
        default:
          throw new ArgumentException("Invalid value for Platform.");
      }
    }

    static string FrameworkToString(Framework framework) {
      switch (framework) {
        case Framework.DotNet20:
          return "v2.0";
        case Framework.DotNet40:
          return "v4.0";
        default:
          throw new ArgumentException("Invalid value for TargetFramework.");
      }
    }

    /// <summary>
    /// Generates a local invoker, an executable you can use to execute a method.
    /// </summary>
    /// <param name="method">Method to invoke.</param>
    /// <param name="fileName">Full path of executable.</param>
    public static void GenerateLocalInvoker(MethodInfo method, string fileName, Platform platform, Framework framework, LoadingStrategy loadingStrategy) {
      // A 2.x runtime cannot target 4.0, so that pairing throws before any compiling.
      if (Environment.Version.Major == 2  && 
        framework == Framework.DotNet40) {
          throw new ArgumentException("Cannot generate worker process targeting newer runtime than the current process.");
      }

      var config = new Dictionary<string, string>();
      // Framework.Current leaves CompilerVersion unset and keeps the provider's default compiler.
      if (framework != Framework.Current)
        config.Add("CompilerVersion", FrameworkToString(framework));

      using (var provider = new CSharpCodeProvider(config)) {
        var parameters = new CompilerParameters();

        parameters.CompilerOptions = string.Format(CultureInfo.InvariantCulture, " {0} /platform:{1} ",
          kCompilerOptions,
          PlatformToString(platform));

        parameters.GenerateExecutable = true;
        // Off, so the executable is written to OutputAssembly on disk.
        parameters.GenerateInMemory = false; // generally best to disable this
        parameters.OutputAssembly = fileName;
        parameters.ReferencedAssemblies.Add("mscorlib.dll");

        string bodyFormat = null;

        // A strategy not listed leaves bodyFormat null, and the Format call below then throws.
        switch (loadingStrategy) {
          case LoadingStrategy.LoadFrom:
            bodyFormat = kLocalInvokerLoadFrom;
            break;

          case LoadingStrategy.LoadBytes:
            bodyFormat = kLocalInvokerLoadBytes;
            break;
        }

        // CodeBase is a file URI; LocalPath turns it into the path of the assembly declaring the
        // method, which the child then loads.
        bodyFormat = string.Format(CultureInfo.InvariantCulture,
          bodyFormat,
          new Uri(method.DeclaringType.Assembly.CodeBase).LocalPath);

        // Braces in the template are doubled because it passes through string.Format: {0} takes
        // the load statement, {1} the type name, {2} the method name. The child hands its whole
        // args array as the single argument, so the method must be static and take string[].
        string source = string.Format(CultureInfo.InvariantCulture,
          kLocalInvokerProcessSource,
          bodyFormat,
          method.DeclaringType.FullName,
          method.Name);

        // Errors also lists warnings, so any warning not suppressed in the options fails
        // generation.
        var cr = provider.CompileAssemblyFromSource(parameters, new string[] { source });
        if (cr.Errors.Count > 0)
          throw new CoreException("Failed to generate worker process: " + ConcatErrors(cr.Errors));
      }
    }
  }
}
