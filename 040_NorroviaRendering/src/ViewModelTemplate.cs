/*
 * Adds view-model helpers to the shared template base: rendering partial templates with a given
 * model or the current one, reading typed view parameters, building navigation view models and
 * rendering grids. A partial is rendered by building a new Template for its path, attaching any
 * view parameters and the model, then returning its output. The typed parameter getters all go
 * through GetViewParameter and Converter.
 */
using System.Collections.Generic;
using Norrovia.Content.Management;
using Norrovia.Core;
using Norrovia.Frontend;
using Norrovia.Frontend.Navigation;

namespace Norrovia.Rendering
{
    public class ViewModelTemplate<TViewModel> : TemplateBase<TViewModel> where TViewModel : ViewModelBase
    {
        public string RenderPartial(string templatePath)
        {
            return RenderPartial(templatePath, Model);
        }

        public string RenderPartial<T>(string templatePath, T model) where T : ViewModelBase
        {
            return RenderPartial(templatePath, model, null);
        }

        public string RenderPartial<T>(string templatePath, T model, IDictionary<string, object> viewParameters) where T : ViewModelBase
        {
            // Each call builds and renders a separate Template, and view parameters are set only
            // when a dictionary is given, before the model is attached.
            Template t = new Template(templatePath);

            if (viewParameters != null) t.SetViewParameters(viewParameters);

            t.SetViewModel(model);
            return t.Output();
        }

        public object GetViewParameter(string key)
        {
            object value = null;

            // Yields null when there is no current template, when it has no view parameters, or
            // when the key is absent; the typed getters then convert that null.
            Template?.ViewParameters?.TryGetValue(key, out value);

            return value;
        }

        public string GetViewParameterString(string key)
        {
            return Converter.ToString(GetViewParameter(key));
        }

        public int GetViewParameterInt32(string key)
        {
            return Converter.ToInt32(GetViewParameter(key));
        }

        public long GetViewParameterInt64(string key)
        {
            return Converter.ToInt64(GetViewParameter(key));
        }

        public double GetViewParameterDouble(string key)
        {
            return Converter.ToDouble(GetViewParameter(key));
        }

        public decimal GetViewParameterDecimal(string key)
        {
            return Converter.ToDecimal(GetViewParameter(key));
        }

        public System.DateTime GetViewParameterDateTime(string key)
        {
            return Converter.ToDateTime(GetViewParameter(key));
        }

        public bool GetViewParameterBoolean(string key)
        {
            return Converter.ToBoolean(GetViewParameter(key));
        }

        public string RenderModel<T>(T model) where T : ViewModelBase, IViewModelTemplatePath
        {
            // The model chooses its own template through its TemplatePath.
            return RenderPartial(model.TemplatePath, model);
        }

        public NavigationTreeViewModel GetNavigation()
        {
            // Uses default NavigationSettings, and the helper comes from a fresh read of the
            // Navigation property built from the current page view.
            var settings = new NavigationSettings();
            return GetNavigation(settings);
        }

        public NavigationTreeViewModel GetNavigation(NavigationSettings settings)
        {
            return Navigation.GetNavigationViewModel(settings);
        }

        public string RenderGrid(int pageId)
        {
            return RenderGrid(pageId, null);
        }

        public string RenderGrid(int pageId, string container)
        {
            // Grid content is built from the current page view; the one-argument overload passes a
            // null container.
            Frontend.Content content = new Frontend.Content(this.Pageview);
            return content.RenderExternalGrid(pageId, container);
        }
    }
}
