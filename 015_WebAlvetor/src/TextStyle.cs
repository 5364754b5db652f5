/*
 * Wraps a text style handle. Every property has only a setter and forwards its value straight to a
 * TextStyleHandle call with no validation here, so nothing set can be read back through these
 * properties. Ownership decides cleanup: a style built without an owner created its own handle and
 * frees it on release, while one wrapped with an owner only drops the handle. Dispose and the
 * finalizer both route through Release, and Dispose then suppresses finalization. Each property
 * setter and Release end with GC.KeepAlive(this), keeping the object reachable until the handle
 * call has returned.
 */
using System;
using System.ComponentModel;

[Category("Component")]
internal sealed partial class TextStyle : IDisposable
{
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal TextStyleHandle Handle;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private object owner;

        internal TextStyle(TextStyleHandle handle, object owner)
{
            // The handle comes in ready-made. A non-null owner marks it as belonging elsewhere, so
            // Release will not free it.
            Handle = handle;
            this.owner = owner;
        }

        /// <summary>XTextStyle constructor.</summary>
        [Category("Settings")]
        [Description("XTextStyle constructor.")]
        public TextStyle()
{
            Handle = TextStyleHandle.Create();
            // A null handle from Create aborts construction with an IGException, so a publicly
            // constructed instance always starts with a non-null handle.
            if (Handle.IsNull())
                throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.Get(1990434102));
            // A null owner makes this instance responsible for freeing the handle it just created.
            owner = null;
        }

        /// <summary>XTextStyle destructor.</summary>
        [Category("Settings")]
        [Description("XTextStyle destructor.")]
        ~TextStyle()
{
            // The finalizer passes false, but Release's steps depend only on the handle and owner,
            // so an owned handle is still freed here.
            Release(false);
        }

        /// <summary>Dispose of the XTextStyle.</summary>
        [Category("Settings")]
        [Description("Dispose of the XTextStyle.")]
        public void Dispose()
{
            Release(true);
            // Finalization is suppressed only after Release has run, so the finalizer does not
            // release a second time.
            GC.SuppressFinalize(this);
        }

        [Category("Settings")]
        protected void Release(bool disposing)
{
            if (!Handle.IsNull())
            {
                // Only an unowned handle is freed; a handle with an owner is left to that owner
                // and only forgotten here.
                if (owner == null)
                    Handle.Free();
                // The field is reset to the default handle after the free, so this instance no
                // longer refers to the freed one.
                Handle = default(TextStyleHandle);
            }

            // The owner reference is cleared whether or not a handle was present.
            owner = null;
            // Keeps the object reachable until the handle free has returned, matching the property
            // setters.
            GC.KeepAlive(this);
        }

        /// <summary>A string representation of the style.</summary>
        [Category("Settings")]
        [Description("A string representation of the style.")]
        public override string ToString()
{
            return (Definition);
        }

        /// <summary>A string representation of the style.</summary>
        [Category("Settings")]
        [Description("A string representation of the style.")]
        public string Definition
{
            set
{
                // The value is passed to the handle unchanged. GC.KeepAlive after the call stops
                // the finalizer from freeing the handle while SetDefinition is still running.
                Handle.SetDefinition(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>The text size (points).</summary>
        [Category("Settings")]
        [Description("The text size (points).")]
        public double FontSize
{
            set
{
                Handle.SetFontSize(value);
                // Each remaining setter repeats this pattern: one handle call with the value, then
                // GC.KeepAlive(this).
                GC.KeepAlive(this);
            }
        }

        /// <summary>The first line of paragraph indent (points).</summary>
        [Category("Settings")]
        [Description("The first line of paragraph indent (points).")]
        public double FirstLineIndent
{
            set
{
                Handle.SetFirstLineIndent(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>The inter-character spacing (points).</summary>
        [Category("Settings")]
        [Description("The inter-character spacing (points).")]
        public double CharacterSpacing
{
            set
{
                Handle.SetCharacterSpacing(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>The inter-word spacing (points).</summary>
        [Category("Settings")]
        [Description("The inter-word spacing (points).")]
        public double WordSpacing
{
            set
{
                Handle.SetWordSpacing(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>The inter-line spacing (points).</summary>
        [Category("Settings")]
        [Description("The inter-line spacing (points).")]
        public double LineSpacing
{
            set
{
                Handle.SetLineSpacing(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>The inter-paragraph spacing (points).</summary>
        [Category("Settings")]
        [Description("The inter-paragraph spacing (points).")]
        public double ParagraphSpacing
{
            set
{
                Handle.SetParagraphSpacing(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em).</summary>
        [Category("Settings")]
        [Description("The distance between the line spacing below the top of the text frame and the first baseline (1000ths of em).")]
        public int BaselineOffset
{
            set
{
                // The value is passed as an int, so fractional offsets cannot be expressed through
                // this property.
                Handle.SetBaselineOffset(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>The horizontal justification factor (0 to 1).</summary>
        [Category("Settings")]
        [Description("The horizontal justification factor (0 to 1).")]
        public double HorizontalJustification
{
            set
{
                // No range check happens here, so a value outside 0 to 1 reaches the handle as
                // given.
                Handle.SetHorizontalJustification(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>Whether to apply an underline.</summary>
        [Category("Settings")]
        [Description("Whether to apply an underline.")]
        public bool Underline
{
            set
{
                Handle.SetUnderline(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>Whether to apply a strikethrough.</summary>
        [Category("Settings")]
        [Description("Whether to apply a strikethrough.")]
        public bool Strikethrough
{
            set
{
                Handle.SetStrikethrough(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>Whether to apply a double strikethrough.</summary>
        [Category("Settings")]
        [Description("Whether to apply a double strikethrough.")]
        public bool DoubleStrikethrough
{
            set
{
                // This and Strikethrough are separate handle calls, and setting one does not clear
                // the other in this class.
                Handle.SetDoubleStrikethrough(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>The width of outline to use.</summary>
        [Category("Settings")]
        [Description("The width of outline to use.")]
        public double OutlineWidth
{
            set
{
                Handle.SetOutlineWidth(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>Whether to synthesize and apply an italic style.</summary>
        [Category("Settings")]
        [Description("Whether to synthesize and apply an italic style.")]
        public bool Italic
{
            set
{
                Handle.SetItalic(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>Whether to synthesize and apply a bold style.</summary>
        [Category("Settings")]
        [Description("Whether to synthesize and apply a bold style.")]
        public bool Bold
{
            set
{
                // This only switches synthetic bold on or off; the drawing method is set
                // separately through SyntheticBoldMode.
                Handle.SetBold(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>Whether to preserve white space characters for plain text.</summary>
        [Category("Settings")]
        [Description("Whether to preserve white space characters for plain text.")]
        public bool PreserveWhitespace
{
            set
{
                Handle.SetPreserveWhitespace(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>The kerning of type.</summary>
        [Category("Settings")]
        [Description("The kerning of type.")]
        public TypeKerning Kerning
{
            set
{
                // The enum is passed as its underlying int, so the handle sees the numeric
                // constant rather than the name. CharacterUsage and TextDirection do the same.
                Handle.SetKerning((int)value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>The usage of characters.</summary>
        [Category("Settings")]
        [Description("The usage of characters.")]
        public CharacterUsage CharacterUsage
{
            set
{
                // An undefined enum value cast from an int is forwarded too, since no
                // Enum.IsDefined check happens here.
                Handle.SetCharacterUsage((int)value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>The paragraph indent (points).</summary>
        [Category("Settings")]
        [Description("The paragraph indent (points).")]
        public double ParagraphIndent
{
            set
{
                Handle.SetParagraphIndent(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>The default text direction.</summary>
        [Category("Settings")]
        [Description("The default text direction.")]
        public TextDirection2 TextDirection
{
            set
{
                Handle.SetTextDirection((int)value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>The ID of the current font.</summary>
        [Category("Settings")]
        [Description("The ID of the current font.")]
        public int FontId
{
            set
{
                // The ID is forwarded as is, and whether it names a loaded font is not checked
                // here.
                Handle.SetFontId(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>The horizontal positioning factor (0 to 1).</summary>
        [Category("Settings")]
        [Description("The horizontal positioning factor (0 to 1).")]
        public double HorizontalPosition
{
            set
{
                // As with HorizontalJustification, the 0 to 1 range is not enforced in this class;
                // VerticalPosition behaves the same way.
                Handle.SetHorizontalPosition(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>The vertical positioning factor (0 to 1).</summary>
        [Category("Settings")]
        [Description("The vertical positioning factor (0 to 1).")]
        public double VerticalPosition
{
            set
{
                Handle.SetVerticalPosition(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>Whether to show pilcrows or not. This is equivalent to the pilcrows stylerun attribute.</summary>
        [Category("Settings")]
        [Description("Whether to show pilcrows or not. This is equivalent to the pilcrows stylerun attribute.")]
        public bool ShowPilcrows
{
            set
{
                // As with the other boolean setters, false is forwarded too, so assigning it can
                // switch off a value set earlier.
                Handle.SetShowPilcrows(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>Whether to automatically add accessibility tags or not. This is equivalent to the autotag stylerun attribute.</summary>
        [Category("Settings")]
        [Description("Whether to automatically add accessibility tags or not. This is equivalent to the autotag stylerun attribute.")]
        public bool AutoTag
{
            set
{
                Handle.SetAutoTag(value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>Determines what method to use when applying a synthetic bold.</summary>
        [Category("Settings")]
        [Description("Determines what method to use when applying a synthetic bold.")]
        public SyntheticBoldMode2 SyntheticBoldMode
{
            set
{
                // The enum collapses to a bool: Stroke sends true, and any other
                // SyntheticBoldMode2 value sends false, so all non-Stroke modes reach the handle
                // identically.
                Handle.SetSyntheticBold(value == SyntheticBoldMode2.Stroke);
                GC.KeepAlive(this);
            }
        }
}
