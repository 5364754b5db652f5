// Example runner doing the Norrovia host's part for a scheduled-task add-in: it finds the add-in
// class (assembly-qualified, full or short name, among the add-in assemblies beside it), sets its
// parameters from name=value arguments (AddInParameter name or property name), runs it and
// prints the result; an exception from the run is logged (System/ScheduledTasks) and counts as a
// false result, as in the host's scheduler. The web root (/Files/...) is NORROVIA_ROOT or the current directory.
//   NorroviaRunner <add-in class> [name=value ...]
//   NorroviaRunner provider <provider class> [input ...] [name=value ...]   (see Providers.cs)
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Norrovia.Extensibility.AddIns;
using Norrovia.Logging;
using Norrovia.Scheduling;

namespace NorroviaRunner
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "provider")
            {
                return Providers.Run(args.Skip(1).ToArray());
            }

            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: NorroviaRunner <add-in class> [name=value ...]");
                return 2;
            }

            Type type = FindAddIn(args[0]);
            if (type == null)
            {
                Console.Error.WriteLine("Add-in not found: " + args[0]);
                return 2;
            }

            var addIn = (BaseScheduledTaskAddIn)Activator.CreateInstance(type);
            addIn.ScheduledTaskName = type.Name;
            foreach (string argument in args.Skip(1))
            {
                int split = argument.IndexOf('=');
                string name = split > 0 ? argument.Substring(0, split) : argument;
                PropertyInfo property = FindParameter(type, name);
                if (property == null || split < 0)
                {
                    Console.Error.WriteLine("Unknown parameter: " + argument);
                    return 2;
                }

                object value;
                try
                {
                    value = Convert.ChangeType(argument.Substring(split + 1), property.PropertyType, CultureInfo.InvariantCulture);
                }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
                {
                    Console.Error.WriteLine("Invalid value for " + name + " (" + property.PropertyType.Name + "): " + argument);
                    return 2;
                }

                property.SetValue(addIn, value);
            }

            LogManager.EchoToConsole = true;
            bool result;
            try
            {
                result = addIn.Run();
            }
            catch (Exception ex)
            {
                LogManager.System.GetLogger("ScheduledTasks").Error("Scheduled task " + addIn.ScheduledTaskName + " failed:", ex);
                result = false;
            }

            Console.WriteLine("Result: " + result);
            return result ? 0 : 1;
        }

        /// <summary>The property a parameter names: by its AddInParameter name, else by the property's own name.</summary>
        internal static PropertyInfo FindParameter(Type type, string name)
        {
            return type.GetProperties().FirstOrDefault(p => p.GetCustomAttribute<AddInParameterAttribute>()?.Name == name) ?? type.GetProperty(name);
        }

        private static Type FindAddIn(string name)
        {
            Type type = Type.GetType(name);
            if (type != null)
            {
                return type;
            }

            foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "Norrovia.*.dll"))
            {
                type = Assembly.LoadFrom(file).GetTypes().FirstOrDefault(t => typeof(BaseScheduledTaskAddIn).IsAssignableFrom(t) && !t.IsAbstract && (t.FullName == name || t.Name == name));
                if (type != null)
                {
                    return type;
                }
            }

            return null;
        }
    }
}
