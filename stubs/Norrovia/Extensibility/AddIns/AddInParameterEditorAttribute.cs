// Stand-in for the Norrovia host API: the editor the host uses for an add-in parameter, with its options.
using System;

namespace Norrovia.Extensibility.AddIns
{
    [AttributeUsage(AttributeTargets.Property)]
    public class AddInParameterEditorAttribute : Attribute
    {
        public AddInParameterEditorAttribute(Type editorType, string parameters)
        {
            EditorType = editorType;
            Parameters = parameters;
        }

        public AddInParameterEditorAttribute(string editorTypeName, string parameters)
        {
            EditorTypeName = editorTypeName;
            Parameters = parameters;
        }

        public Type EditorType { get; }

        public string EditorTypeName { get; }

        public string Parameters { get; }
    }
}
