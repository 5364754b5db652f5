/*
 * Builds a document element whose router holds a dictionary of two default values and sets a mode
 * that picks one of that dictionary's keys from the print flag. The internal constructor wraps an
 * existing native handle instead.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class ToggleStyleElement : ObjectBinding
{
    public ToggleStyleElement(PdfDocument inDoc, ConfigBag inOutput, bool inPrint) : base(inDoc)
    {
        GetRouter().AddAnnotation(new AtomAnnotation((Atom)AtomConverter.ToAtom(inOutput), this));
        DictElement<ElementValue> d = new DictElement<ElementValue>((Element)GetRouter(), BindingMode.None);
        d[StringTable.GetString(1402932703)] = OutputSettings.GetInstance().Defaults.GetPrimaryValue();
        d[StringTable.GetString(1402932677)] = OutputSettings.GetInstance().Defaults.GetSecondaryValue();
        // A fresh child list replaces any earlier one, so the dictionary becomes its only child.
        GetRouter().SetChildren(new ChildList((Element)GetRouter(), BindingMode.None));
        GetRouter().GetChildren().Add(d);
        GetRouter().SetBinding(new ElementBinding((Element)GetRouter(), BindingMode.None));
        GetRouter().GetNames().Append(OutputSettings.GetInstance().Defaults.OutputName);
        // The mode reuses the dictionary's key strings: true selects the primary value's key,
        // false the secondary's.
        GetRouter().SetMode(inPrint ? StringTable.GetString(1402932703) : StringTable.GetString(1402932677));
    }

    internal ToggleStyleElement(NativeHandle2 handle, HandleWrapper wrapper) : base(handle, wrapper)
    {
    }
}
