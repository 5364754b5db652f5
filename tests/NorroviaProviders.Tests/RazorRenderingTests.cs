using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Desktop.Tests;
using Xunit;

namespace NorroviaProviders.Tests
{
    public class RazorRenderingTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "norrovia-render-" + Guid.NewGuid().ToString("N"));

        private (int ExitCode, string Output) RunProbe(params string[] args)
        {
            return MonoProbe.Run("NorroviaProviders.Probe", new Dictionary<string, string> { ["NORROVIA_ROOT"] = root }, args);
        }

        public RazorRenderingTests()
        {
            string designs = Path.Combine(root, "Files", "Templates", "Designs");
            Directory.CreateDirectory(designs);
            File.WriteAllText(Path.Combine(designs, "Hello.cshtml"), "Hello @GetString(\"Name\")!\n@foreach (var item in GetLoop(\"Items\")) {<li>@item.GetString(\"Title\")</li>}\n");
            File.WriteAllText(Path.Combine(designs, "Greeting.cshtml"), "@inherits Norrovia.Rendering.ViewModelTemplate<NorroviaProviders.Probe.GreetingViewModel>\nHi @Model.Name\n");
            File.WriteAllText(Path.Combine(designs, "Broken.cshtml"), "Broken @DoesNotExist()\n");
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private (int ExitCode, string Output) RunRenderer(params string[] args)
        {
            return Runner.Provider(true, new Dictionary<string, string> { ["NORROVIA_ROOT"] = root }, new[] { "RazorTemplateRenderingProvider" }.Concat(args).ToArray());
        }

        [Fact]
        public void Runner_renders_a_razor_templates_tags_and_loops()
        {
            var result = RunRenderer("Designs/Hello.cshtml", "Name=<b>World</b>", "Items.Title=a,b");

            Assert.True(result.ExitCode == 0, result.Output);
            Assert.Equal("Hello <b>World</b>!\n<li>a</li><li>b</li>\n", result.Output);
        }

        [Fact]
        public void View_model_template_renders_its_model()
        {
            var result = RunProbe("renderviewmodel", "Designs/Greeting.cshtml", "Anna");

            Assert.True(result.ExitCode == 0, result.Output);
            Assert.Contains("Hi Anna", result.Output);
        }

        [Fact]
        public void Compile_errors_come_as_the_hosts_compilation_exception()
        {
            var result = RunRenderer("Designs/Broken.cshtml");

            Assert.Equal(1, result.ExitCode);
            Assert.Contains("Error: Norrovia.Rendering.TemplateCompilationException", result.Output);
            Assert.Contains("DoesNotExist", result.Output);
        }
    }
}
