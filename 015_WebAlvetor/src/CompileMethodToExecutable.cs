using System;
using System.Globalization;
using System.Text;

internal static class CompileMethodToExecutable {
	public static void CompileMethodToExecutable2(System.Reflection.MethodInfo method,string outputPath,bbd platform,cra framework,gn mode)
	{
		// Rejects the Framework4 target when the running runtime reports major version 2.
		if (System.Environment.Version.Major==2 && framework==cra.Framework4) throw new ArgumentException(StringTable.adwg(1990415199),StringTable.adwg(1990415286));
		string template;
		switch (mode) {
			case gn.None: template=StringTable.adwg(1990415327); break;
			case gn.MethodBody: template=StringTable.adwg(1990415289); break;
			default: throw new ArgumentException(StringTable.adwg(1990415357),StringTable.adwg(1990414876));
		}
		string platformName;
		switch (platform) {
			// IntPtr.Size is 4 only in a 32-bit process, so this case follows the bitness of the
			// current process.
			case bbd.JpegFactor23: platformName=IntPtr.Size==4 ? StringTable.adwg(1990414900) : StringTable.adwg(1990414887); break;
			case bbd.JpegFactor44: platformName=StringTable.adwg(1990414887); break;
			case bbd.JpegFactor79: platformName=StringTable.adwg(1990414910); break;
			case bbd.JpegFactor88: platformName=StringTable.adwg(1990414900); break;
			default: throw new ArgumentException(StringTable.adwg(1990414912),StringTable.adwg(1990414936));
		}
		var options=new System.Collections.Generic.Dictionary<string,string>();
		// With the default framework no provider option is added, and the provider picks its own
		// compiler version.
		if (framework!=default(cra)) {
			string version;
			if (framework==cra.Framework4) version=StringTable.adwg(1990414947); else throw new ArgumentException(StringTable.adwg(1990414966),StringTable.adwg(1990414991));
			options.Add(StringTable.adwg(1990414994),version);
		}
		using (var provider=new Microsoft.CSharp.CSharpCodeProvider(options)) {
			System.CodeDom.Compiler.CompilerParameters parameters=new System.CodeDom.Compiler.CompilerParameters();
			parameters.CompilerOptions=string.Format(CultureInfo.InvariantCulture,StringTable.adwg(1990415016),StringTable.adwg(1990415042),platformName);
			parameters.GenerateExecutable=true;
			parameters.GenerateInMemory=false;
			parameters.OutputAssembly=outputPath;
			parameters.ReferencedAssemblies.Add(StringTable.adwg(1990414595));
			// The folder holding the method's module goes into the generated source. Any failure
			// to resolve it, or a location that is not a file URI, yields an empty string instead
			// of aborting.
			string directory=null;
			try {
				directory=System.IO.Path.GetDirectoryName(method.Module.FullyQualifiedName);
				if (!string.IsNullOrEmpty(directory)) {
					var uri=new Uri(directory);
					directory=uri.IsFile ? uri.LocalPath : string.Empty;
				}
			} catch {
				directory=string.Empty;
			}
			// The source gets the template, directory, numeric mode, the declaring type's
			// assembly-qualified name and the method name as format arguments.
			var source=string.Format(CultureInfo.InvariantCulture,StringTable.adwg(1990414622),template,directory ?? string.Empty,(int)mode,method.DeclaringType.AssemblyQualifiedName,method.Name);
			var results=provider.CompileAssemblyFromSource(parameters,new string[]{source});
			// Errors also holds warnings, so a warning alone makes this throw. All messages are
			// joined one per line.
			if (results.Errors.Count>0) {
				var errors=new StringBuilder();
				foreach (System.CodeDom.Compiler.CompilerError error in results.Errors)
					errors.AppendLine(error.ToString());
				throw new WebAlvetor.TaskGarden.Core.CoreException(StringTable.adwg(1990415809)+errors.ToString());
			}
		}
	}
}
