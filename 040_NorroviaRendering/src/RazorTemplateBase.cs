using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Dynamic;
using RazorEngine.Templating;
using Norrovia.Core;

namespace Norrovia.Rendering
{
    /// <summary>
    /// Every Razor template that is not a view-model template compiles against this type, because
    /// the rendering provider sets it as BaseTemplateType. Tag lookups read the Template carried in
    /// the view bag, not the model.
    /// </summary>
    public class RazorTemplateBase<TModel> : TemplateBase<TModel>
    {
        private Template _template;

        /// <summary>
        /// Read from the view bag on first use and cached for this instance. The cast throws if the
        /// view bag is not a RazorTemplateViewBag.
        /// </summary>
        private Template Template
        {
            get
            {
                if (_template == null)
                    _template = ((RazorTemplateViewBag)base.ViewBag).Template;
                return _template;
            }
        }

        /// <summary>
        /// A read-only list of the tags and their values (not including loops)
        /// </summary>
        public Dictionary<string, object> Values
        {
            get
            {
                // A copy, so callers that add or remove entries do not change the template's own
                // tags.
                return new Dictionary<string, object>(Template.GetRawTags());
            }
        }

        /// <summary>
        /// Returns the value of the global tag with the given name, or an empty string if it does not exist.
        /// </summary>
        /// <param name="name">The global tag name</param>
        /// <returns></returns>
        public string GetGlobalValue(string name)
        {
            // With no current page view, or when the tag is absent, the result is an empty string.
            if (Pageview != null && Pageview.GlobalTags.ContainsTagName(name))
            {
                return Pageview.GlobalTags.GetTagByName(name).Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the raw value of the tag with the given name. Use GetString or similar to cast to a precise type.
        /// </summary>
        /// <param name="name">The tag name</param>
        /// <returns></returns>
        public object GetValue(string name)
        {
            return Template.GetRawValue(name);
        }

        /// <summary>
        /// Returns the value of the tag with the given name as a string.
        /// </summary>
        /// <param name="name">The tag name</param>
        /// <returns></returns>
        public string GetString(string name)
        {
            return Converter.ToString(GetValue(name));
        }

        /// <summary>
        /// Returns the value of the template tag with the given name as a boolean.
        /// </summary>
        /// <param name="name">The tag name</param>
        /// <returns></returns>
        public bool GetBoolean(string name)
        {
            return Converter.ToBoolean(GetValue(name));
        }

        /// <summary>
        /// Returns the value of the template tag with the given name as an int.
        /// </summary>
        /// <param name="name">The tag name</param>
        /// <returns></returns>
        public int GetInteger(string name)
        {
            return Converter.ToInt32(GetValue(name));
        }

        /// <summary>
        /// Returns the value of the template tag with the given name as an double.
        /// </summary>
        /// <param name="name">The tag name</param>
        /// <returns></returns>
        public double GetDouble(string name)
        {
            return Converter.ToDouble(GetValue(name));
        }

        /// <summary>
        /// Returns the value of the template tag with the given name as an long.
        /// </summary>
        /// <param name="name">The tag name</param>
        /// <returns></returns>
        public long GetLong(string name)
        {
            return Converter.ToInt64(GetValue(name));
        }

        /// <summary>
        /// Returns the value of the template tag with the given name as a date.
        /// </summary>
        /// <param name="name">The tag name</param>
        /// <returns></returns>
        public DateTime GetDate(string name)
        {
            return Converter.ToDateTime(GetValue(name));
        }

        public string IncludeFile(string file, string helperNameSpace)
        {
            return string.Empty;
        }

        public string Include(string file)
        {
            return string.Empty;
        }

        public string Include(string file, string helperNameSpace)
        {
            return string.Empty;
        }

        #region Non-Standard Methods
        /// <summary>
        /// Gets the loop contents by loop name
        /// </summary>
        /// <param name="name">The name of the loop</param>
        /// <returns></returns>
        public List<LoopItem> GetLoop(string name)
        {
            var loopItems = new List<LoopItem>();
            // An unknown loop name gives an empty list, not an exception.
            if (Template.Loops.Contains(name))
            {
                var loop = Template.Loops[name];
                // Item indexes are 1-based, so the first item gets 1.
                var index = 1;
                foreach (var tags in loop.GetRawTags())
                {
                    // Only the first tag set under each raw key becomes an item. The raw key is
                    // passed on as the parent key so that the item's sub-loops can be matched to
                    // it.
                    var firstTags = tags.Value[0];
                    loopItems.Add(new LoopItem(index, firstTags, loop.Template, tags.Key));
                    index++;
                }
            }
            return loopItems;
        }

        /// <summary>
        /// Renders the page model as a JSON string
        /// </summary>
        /// <returns></returns>
        public string ToJson()
        {
            // Loop entries are added straight to the dictionary that GetRawTags returns. Values,
            // by contrast, copies it.
            IDictionary<string, object> tags = Template.GetRawTags();
            foreach (Loop loop in Template.Loops)
            {
                List<IDictionary<string, object>> loopTags = new List<IDictionary<string, object>>();
                foreach (var item in loop.GetRawTags().Values)
                {
                    // As in GetLoop, only the first tag set under each raw key is serialized.
                    loopTags.Add(item[0]);
                }
                var name = loop.Name;
                // A loop whose name is already a tag is stored under the name plus "Loop". For
                // example, loop "Products" becomes "ProductsLoop" when a tag "Products" exists. If
                // that name is taken too, the loop is left out.
                if (tags.ContainsKey(name))
                    name = name + "Loop";
                if (!tags.ContainsKey(name))
                    tags.Add(name, loopTags);
            }
            return Converter.Serialize(tags);
        }
        /// <summary>
        /// Gets all page loops
        /// </summary>
        public LoopCollection Loops
        {
            get
            {
                return Template.Loops;
            }
        }
        /// <summary>
        /// Returns an html printout of all available tags
        /// </summary>
        public string TemplateTags()
        {
            return PrintTemplateTags(Values, Template, string.Empty);
        }

        /// <summary>
        /// Returns an html printout of all available tags matching a given search text
        /// </summary>
        public string TemplateTags(string search)
        {
            return PrintTemplateTags(Values, Template, search);
        }

        /// <summary>
        /// Shared by the page and by loop items. Tags are listed sorted by key and loops in
        /// collection order. The search is a case-insensitive substring match on names, and an
        /// empty search lists everything.
        /// </summary>
        internal static string PrintTemplateTags(Dictionary<string, object> tags, Template t, string search)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<table border=\"1\">");
            if (!string.IsNullOrEmpty(search))
            {
                sb.Append("<tr><td colspan=\"3\"><b>Searching for tags and loops containing \"" + search + "\"</b></td></tr>");
            }
            bool found = false;
            foreach (var item in tags.OrderBy(x => x.Key))
            {
                var add = false;
                if (string.IsNullOrEmpty(search) || item.Key.IndexOf(search, StringComparison.InvariantCultureIgnoreCase) > -1)
                    add = true;
                if (add)
                {
                    found = true;
                    // Values are HTML-encoded, and the type column stays empty for null values.
                    sb.Append(string.Format("<tr><td>{0}</td><td>{1}</td><td id=\"{0}\">{2}</td></tr>", item.Key, item.Value != null ? item.Value.GetType().ToString() : string.Empty, System.Net.WebUtility.HtmlEncode(Converter.ToString(item.Value))));
                }
            }
            if (!string.IsNullOrEmpty(search) && !found)
                sb.Append("<tr><td colspan=\"3\">No tags containing \"" + search + "\"</td></tr>");
            // Reset so that the loops section reports its own no-match row, independent of the
            // tags section.
            found = false;

            sb.Append("<tr><td><b>Loops</b></td><td></td></tr>");
            foreach (var item in t.Loops)
            {
                var add = false;
                if (string.IsNullOrEmpty(search) || item.Name.IndexOf(search, StringComparison.InvariantCultureIgnoreCase) > -1)
                    add = true;
                if (add)
                {
                    found = true;
                    sb.Append(string.Format("<tr><td>{0}</td><td></td></tr>", item.Name));
                }
            }
            if (!string.IsNullOrEmpty(search) && !found)
                sb.Append("<tr><td colspan=\"2\">No loops containing \"" + search + "\"</td></tr>");
            sb.Append("</table>");
            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// Class for handling page loops. Subloops are also stored as LoopItems.
        /// </summary>
        public class LoopItem
        {
            private Template _template;
            private LoopItem _parent;
            private string _parentKey;

            internal LoopItem(int index, IDictionary<string, object> tags, Template loopTemplate) : this(index, tags, loopTemplate, (string)null)
            {

            }

            internal LoopItem(int index, IDictionary<string, object> tags, Template loopTemplate, string parentkey) : this(index, tags, loopTemplate, null, parentkey)
            {

            }

            /// <summary>
            /// Copies the tags, so Values does not follow later changes to the dictionary passed
            /// in. parentkey is the raw loop key this item came from, and GetLoop filters sub-loop
            /// rows by it.
            /// </summary>
            internal LoopItem(int index, IDictionary<string, object> tags, Template loopTemplate, LoopItem parent, string parentkey)
            {
                Values = new Dictionary<string, object>(tags);
                _template = loopTemplate;
                Index = index;
                _parent = parent;
                _parentKey = parentkey;
            }

            /// <summary>
            /// Gets the index of this item in the loop
            /// </summary>
            public int Index { get; }

            /// <summary>
            /// Gets a read-only collection of the template tags in this loop item
            /// </summary>
            public Dictionary<string, object> Values { get; }

            /// <summary>
            /// Returns the raw value of the tag with the given name. Use GetString or similar to cast to a precise type.
            /// </summary>
            /// <param name="name">The tag name</param>
            /// <returns></returns>
            public object GetValue(string name)
            {
                object value;
                // A missing name gives null rather than throwing. The typed getters then pass null
                // on to Converter.
                Values.TryGetValue(name, out value);
                return value;
            }

            /// <summary>
            /// Returns the value of the tag with the given name as a string.
            /// </summary>
            /// <param name="name">The tag name</param>
            /// <returns></returns>
            public string GetString(string name)
            {
                return Converter.ToString(GetValue(name));
            }

            /// <summary>
            /// Returns the value of the template tag with the given name as a boolean.
            /// </summary>
            /// <param name="name">The tag name</param>
            /// <returns></returns>
            public bool GetBoolean(string name)
            {
                return Converter.ToBoolean(GetValue(name));
            }

            /// <summary>
            /// Returns the value of the template tag with the given name as an int.
            /// </summary>
            /// <param name="name">The tag name</param>
            /// <returns></returns>
            public int GetInteger(string name)
            {
                return Converter.ToInt32(GetValue(name));
            }

            /// <summary>
            /// Returns the value of the template tag with the given name as an double.
            /// </summary>
            /// <param name="name">The tag name</param>
            /// <returns></returns>
            public double GetDouble(string name)
            {
                return Converter.ToDouble(GetValue(name));
            }

            /// <summary>
            /// Returns the value of the template tag with the given name as an long.
            /// </summary>
            /// <param name="name">The tag name</param>
            /// <returns></returns>
            public long GetLong(string name)
            {
                return Converter.ToInt64(GetValue(name));
            }

            /// <summary>
            /// Returns the value of the template tag with the given name as a date.
            /// </summary>
            /// <param name="name">The tag name</param>
            /// <returns></returns>
            public DateTime GetDate(string name)
            {
                return Converter.ToDateTime(GetValue(name));
            }


            /// <summary>
            /// Returns this loopitems subloop with a given name
            /// </summary>
            /// <param name="name"></param>
            /// <returns></returns>
            public List<LoopItem> GetLoop(string name)
            {
                var loopItems = new List<LoopItem>();
                if (_template.Loops.Contains(name))
                {
                    var loop = _template.Loops[name];
                    // Indexes start at 1 on each call and keep counting across all matching keys.
                    var index = 1;

                    var params_ = loop.GetRawTags();

                    foreach (string key in params_.Keys)
                    {
                        // A sub-loop key belongs to this item when it starts with this item's key.
                        // Unlike the top-level GetLoop, every tag set under a matching key becomes
                        // an item.
                        if (key.StartsWith(_parentKey))
                        {
                            foreach (var tags in params_[key])
                            {
                                // Each item passes its own raw key on, so deeper sub-loops are
                                // filtered by it in turn.
                                loopItems.Add(new LoopItem(index, tags, loop.Template, this, key));
                                index++;
                            }
                        }
                    }
                }
                return loopItems;
            }

            /// <summary>
            /// Gets all page loops
            /// </summary>
            public LoopCollection Loops
            {
                get
                {
                    return _template.Loops;
                }
            }

            /// <summary>
            /// Returns an html printout of all available tags
            /// </summary>
            public string TemplateTags()
            {
                return PrintTemplateTags(Values, _template, string.Empty);
            }

            /// <summary>
            /// Returns an html printout of all available tags matching a given search text
            /// </summary>
            public string TemplateTags(string search)
            {
                return PrintTemplateTags(Values, _template, search);
            }
        }
    }
}
