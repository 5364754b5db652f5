// The runner's second form, the Norrovia host's part for a provider: it finds the provider class (assembly-qualified,
// full or short name, among the assemblies beside it that are built against the host), sets its parameters from
// name=value arguments (AddInParameter name or property name) and calls it as the host does for its kind:
//   provider <health provider>                          runs each of its checks, prints each check's state
//   provider <data-portability provider> <user id>      prints the items it gives for the user
//   provider <tax provider> <order.json>                quotes the order (its tax lines), then commits it as completed
//   provider <notification subscriber> <notification> <args.json>
//                                                       raises the notification (args: JSON with its "$type"), prints the audit log
//   provider <rendering provider> <template> [tag=value | loop.tag=value,value ...]
//                                                       renders the template (a path under /Files/Templates)
//   provider <login provider>                           a login request: prints where the challenge redirects (net48)
//   provider <image size or attributes provider> <file> | <image converter> <source> <output> | <image editor> <operation> <file>
// The net48 providers run in the net48 build under mono; there NORROVIA_CONFIG names the host's configuration file
// (the WCF client endpoints of a tax provider).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Norrovia.Auditing;
using Norrovia.Content.Social.Adapters.ExternalAuthentication;
using Norrovia.DataPortability;
using Norrovia.Diagnostics.Health;
using Norrovia.Ecommerce.Orders;
using Norrovia.Ecommerce.Products.Taxes;
using Norrovia.Extensibility.Notifications;
using Norrovia.Logging;
using Norrovia.Rendering;
using Norrovia.Security.UserManagement;
#if NETFRAMEWORK
using System.Web;
using Microsoft.Owin;
using Microsoft.Owin.Builder;
#else
using Norrovia.Imaging;
using Norrovia.Imaging.ImageHandling;
#endif

namespace NorroviaRunner
{
    public static class Providers
    {
        private static readonly Type[] Kinds =
        {
            typeof(HealthProviderBase), typeof(DataProvider), typeof(TaxProvider), typeof(NotificationSubscriber), typeof(TemplateRenderingProvider), typeof(LoginProvider),
#if !NETFRAMEWORK
            typeof(ImageSizeProvider), typeof(ImageAttributesProvider), typeof(ImageConverterProvider), typeof(ImageEditorProvider)
#endif
        };

        public static int Run(string[] args)
        {
#if NETFRAMEWORK
            string configuration = Environment.GetEnvironmentVariable("NORROVIA_CONFIG");
            if (!string.IsNullOrEmpty(configuration) && AppDomain.CurrentDomain.IsDefaultAppDomain())
            {
                var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = Path.GetFullPath(configuration) };
                return AppDomain.CreateDomain("host", null, setup).ExecuteAssembly(typeof(Providers).Assembly.Location, new[] { "provider" }.Concat(args).ToArray());
            }
#endif
            Type type = args.Length > 0 ? Find(args[0]) : null;
            if (type == null)
            {
                Console.Error.WriteLine("Provider not found: " + args.FirstOrDefault());
                return 2;
            }

            string[] inputs = args.Skip(1).Where(argument => !argument.Contains("=")).ToArray();
            string[] pairs = args.Skip(1).Where(argument => argument.Contains("=")).ToArray();
            LogManager.EchoToConsole = true;
            try
            {
                object provider = Activator.CreateInstance(type);
                foreach (string pair in provider is TemplateRenderingProvider ? new string[0] : pairs)
                {
                    if (!SetParameter(provider, pair))
                    {
                        Console.Error.WriteLine("Unknown parameter: " + pair);
                        return 2;
                    }
                }

                Call(provider, inputs, pairs);
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Error: " + ex);
                return 1;
            }
        }

        private static void Call(object provider, string[] inputs, string[] pairs)
        {
            switch (provider)
            {
                case HealthProviderBase health:
                    foreach (Check listed in health.GetCheckList())
                    {
                        Check check;
                        try
                        {
                            check = health.RunCheck(listed.Id);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Check " + listed.Id + " " + listed.Name + ": failed: " + ex.Message.Split('\n')[0]);
                            continue;
                        }

                        Console.WriteLine("Check " + listed.Id + " " + listed.Name + ": " + check.State + " (" + check.Count + ")");
                        foreach (CheckDetail detail in check.CheckDetails ?? Enumerable.Empty<CheckDetail>())
                        {
                            Console.WriteLine("  " + detail.ObjectType + " " + detail.Value);
                        }
                    }

                    break;
                case DataProvider data:
                    foreach (DataItem item in data.GetDataByUser(new User { ID = int.Parse(inputs[0]) }))
                    {
                        Console.WriteLine("Item " + item.Id + " " + JsonConvert.SerializeObject(item.Properties));
                    }

                    break;
                case TaxProvider tax:
                    var order = JsonConvert.DeserializeObject<Order>(File.ReadAllText(inputs[0]));
                    order.OrderLines.ForEach(line => line.Order = order);
                    tax.AddTaxOrderLinesToOrder(order);
                    foreach (OrderLine line in order.OrderLines.Where(line => line.HasType(OrderLineType.Tax)))
                    {
                        Console.WriteLine("Tax " + line.ParentLineId + " " + line.ProductName + " " + line.UnitPrice.PriceWithoutVAT.ToString(CultureInfo.InvariantCulture));
                    }

                    order.Complete = true;
                    tax.CommitTaxes(order);
                    Console.WriteLine("Transaction " + order.TaxTransactionNumber);
                    order.TaxProviderErrors.ForEach(error => Console.WriteLine("Tax error " + error));
                    break;
                case NotificationSubscriber _:
                    NotificationManager.Notify(inputs[0], JsonConvert.DeserializeObject<NotificationArgs>(File.ReadAllText(inputs[1]), new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto }));
                    foreach (Audit audit in AuditLog.Entries)
                    {
                        Console.WriteLine("Audit " + audit.ObjectType + " " + audit.ObjectId + ": " + audit.Action + (audit.Parent != null ? " (parent " + audit.Parent + ")" : "") + (audit.Info != null ? " " + audit.Info : ""));
                        audit.Details.ForEach(detail => Console.WriteLine("  " + detail.Name + ": " + detail.OldValue + " -> " + detail.NewValue));
                    }

                    break;
                case TemplateRenderingProvider renderer:
                    var template = new Template(inputs[0]);
                    foreach (string[] tag in pairs.Select(pair => pair.Split(new[] { '=' }, 2)))
                    {
                        string[] loopTag = tag[0].Split('.');
                        if (loopTag.Length == 1)
                        {
                            template.SetTag(tag[0], tag[1]);
                            continue;
                        }

                        Loop loop = template.GetLoop(loopTag[0]);
                        foreach (string value in tag[1].Split(','))
                        {
                            loop.SetTag(loopTag[1], value);
                            loop.CommitLoop();
                        }
                    }

                    Console.WriteLine(renderer.IsSupported(template) ? renderer.Render(template) : "Not supported: " + inputs[0]);
                    break;
#if NETFRAMEWORK
                case LoginProvider login:
                    var app = new AppBuilder();
                    login.RegisterProvider(app);
                    var request = new Uri("http://localhost/Admin/Public/Social/ExternalLogin.aspx?action=login&providerID=" + login.ProviderID);
                    HttpContext.Current = new HttpContext(new HttpRequest(string.Empty, request.GetLeftPart(UriPartial.Path), request.Query.TrimStart('?')), new HttpResponse(TextWriter.Null));
                    login.Login();
                    IOwinContext context = HttpContext.Current.GetOwinContext();
                    app.Invoke(context).Wait();
                    Console.WriteLine("Login: " + context.Response.StatusCode + " " + context.Response.Location);
                    break;
#else
                case ImageSizeProvider size:
                    System.Drawing.Size measured = size.GetSizeFromFile(inputs[0]);
                    Console.WriteLine("Size " + measured.Width + "x" + measured.Height);
                    break;
                case ImageAttributesProvider attributes:
                    ImageAttributesProvider.ImageAttributes read = attributes.GetAttributesFromFile(inputs[0]);
                    Console.WriteLine("Size " + read.Size.Width + "x" + read.Size.Height + ", colour depth " + read.ColorDepth + ", colour type " + read.ColorType + ", resolution " + read.HorizontalResolution + "x" + read.VerticalResolution);
                    break;
                case ImageConverterProvider converter:
                    var parameters = new ConvertParameters { SourceFile = inputs[0], OutputFileName = inputs[1] };
                    Console.WriteLine("Converted " + inputs[1] + ": " + converter.Convert(parameters)?.Length + " bytes");
                    break;
                case ImageEditorProvider editor:
                    ((Action<string>)Delegate.CreateDelegate(typeof(Action<string>), editor, inputs[0]))(inputs[1]);
                    Console.WriteLine("Edited " + inputs[1]);
                    break;
#endif
            }
        }

        private static bool SetParameter(object provider, string argument)
        {
            int split = argument.IndexOf('=');
            string name = argument.Substring(0, split);
            PropertyInfo property = Program.FindParameter(provider.GetType(), name);
            if (property == null)
            {
                return false;
            }

            property.SetValue(provider, Convert.ChangeType(argument.Substring(split + 1), property.PropertyType, CultureInfo.InvariantCulture));
            return true;
        }

        private static Type Find(string name)
        {
            Type type = Type.GetType(name);
            if (type != null)
            {
                return type;
            }

            foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(file);
                }
                catch (BadImageFormatException)
                {
                    continue;
                }

                if (assembly.GetReferencedAssemblies().Any(reference => reference.Name == "Norrovia"))
                {
                    type = assembly.GetTypes().FirstOrDefault(t => !t.IsAbstract && Kinds.Any(kind => kind.IsAssignableFrom(t)) && (t.FullName == name || t.Name == name));
                    if (type != null)
                    {
                        return type;
                    }
                }
            }

            return null;
        }
    }
}
