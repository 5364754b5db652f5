internal abstract partial class ButtonEventController : ElementBase2
{
    /// <summary>
    /// Both constructors pass the ButtonEventState to the base. Every method below casts acsh back
    /// to ButtonEventState, so acsh has to hold that type or the casts throw.
    /// </summary>
    public ButtonEventController(ElementBase2 parent, ButtonEventState state) : base(parent, state)
    {
    }
    public ButtonEventController(DocumentContext2 context, ButtonEventState state) : base(context, state)
    {
    }
    /// <summary>
    /// Reads the first attribute group (PrimaryTransform, PrimaryRotation, Trigger) and then the
    /// second group straight into the shared state, and calls UpdateEnabled last, because
    /// IsInvisible depends on the transforms and rotations just read.
    /// </summary>
    public void ApplyPendingChanges()
    {
        ButtonEventState state = (ButtonEventState)(this.acsh);
        ButtonEventState.ReadFromStream(this, ref state.PrimaryTransform, ref state.PrimaryRotation, ref state.Trigger);
        ButtonEventState.ReadFromTag(this, ref state.SecondaryTransform, ref state.PrimaryOffset, ref state.SecondaryRotation, ref state.Name, ref state.Group, ref state.Ratio, ref state.Offsets, ref state.SecondaryOffset);
        UpdateEnabled();
    }
    /// <summary>
    /// acsc can only be lowered here. Once it is false, it stays false on later calls, because the
    /// else branch runs only when it is already true. Disabling also sets both rotations to 0, so a
    /// later IsInvisible call reports invisible.
    /// </summary>
    private void UpdateEnabled()
    {
        if (!(this.acsc) || IsInvisible())
        {
            this.acsc = false;
            ButtonEventState state = (ButtonEventState)this.acsh;
            state.PrimaryRotation = 0;
            state.SecondaryRotation = 0;
        }
        else
        {
            this.acsc = this.IsEnabledByDefault;
        }
    }
    /// <summary>
    /// One side counts as visible when its rotation is nonzero, its transform is set, and it either
    /// has no gradient or its gradient's ztw is nonzero. The -1 default is nonzero, so an unset
    /// rotation counts as visible, while 0 makes that side invisible.
    /// </summary>
    private bool IsInvisible()
    {
        ButtonEventState state = (ButtonEventState)this.acsh;
        if (state.SecondaryRotation != 0d && state.SecondaryTransform != null && (!(state.SecondaryTransform.HasGradient()) || state.SecondaryTransform.GetGradient().ztw() != 0d))
            return false;
        if (state.PrimaryRotation != 0d && state.PrimaryTransform != null && (!(state.PrimaryTransform.HasGradient()) || state.PrimaryTransform.GetGradient().ztw() != 0d))
            return false;
        return true;
    }
    /// <summary>
    /// Base attributes are read first so that ApplyPendingChanges works on the element's current
    /// attribute values.
    /// </summary>
    public override void ReadAttributes()
    {
        base.ReadAttributes();
        ApplyPendingChanges();
    }
    /// <summary>
    /// Resolves every state field from the parse context and falls back to the inherited cursor
    /// when a lookup fails. The -1 fallback means an explicitly null rotation goes back to the
    /// unset value, and enablement is recomputed at the end.
    /// </summary>
    protected override void __n1748bf201d0502ae761add1d(ParseContext2 context, ElementBase2.Cursor cursor)
    {
        ButtonEventState state = (ButtonEventState)this.acsh;
        ButtonEventState inherited = (ButtonEventState)cursor;
        ButtonEventState.ResolveFromStream(this, context, ref state.PrimaryTransform, ref state.PrimaryRotation, ref state.Trigger, inherited.PrimaryTransform, inherited.PrimaryRotation, inherited.Trigger, -1);
        ButtonEventState.ResolveFromTag(this, context, ref state.SecondaryTransform, ref state.PrimaryOffset, ref state.SecondaryRotation, ref state.Name, ref state.Group, ref state.Ratio, ref state.Offsets, ref state.SecondaryOffset, inherited.SecondaryTransform, inherited.PrimaryOffset, inherited.SecondaryRotation, inherited.Name, inherited.Group, inherited.Ratio, inherited.Offsets, inherited.SecondaryOffset, -1);
        UpdateEnabled();
    }
    /// <summary>
    /// Returns early when the cursor is the very object already held in acsh, so an unchanged
    /// target neither reaches the base nor triggers UpdateEnabled.
    /// </summary>
    public override void SetTarget(ElementBase2.Cursor cursor)
    {
        if ((object)this.acsh == (object)cursor)
            return;
        base.SetTarget(cursor);
        UpdateEnabled();
    }
    /// <summary>
    /// Allows and requests both sides.
    /// </summary>
    public DrawMode Apply(ContentStreamWriter writer)
    {
        return Apply(writer, DrawMode.Primary | DrawMode.Secondary, DrawMode.Primary | DrawMode.Secondary);
    }

    /// <summary>
    /// Returns the modes that were applied.
    /// </summary>
    public DrawMode Apply(ContentStreamWriter writer, DrawMode mode, DrawMode allowed)
    {
        // A zero mode returns before anything is written, including the acse transform.
        if (mode == 0)
        {
            return mode;
        }
        // The acse transform is written before any colour or line setting.
        if (this.acse != null)
        {
            writer.Transform(this.acse);
        }
        ButtonEventState state = (ButtonEventState)this.acsh;
        bool shaded = false;
        // Setting the stroke colour needs the Primary bit in both mode and allowed, but the later
        // line-setting and rotation steps test mode alone. For example, with mode
        // Primary|Secondary and allowed Primary, the fill colour is skipped but the line settings
        // and AppendXDestination are still written.
        if ((mode & allowed & DrawMode.Primary) != 0)
        {
            ColorParser primary = state.PrimaryTransform;
            if (primary != null)
            {
                if (primary.HasBrush())
                {
                    bool applied = false;
                    // The brush is used unless yyt() is true and acsg.amzo or acsg.amzp is 1e-06
                    // or less; when it is not used, nothing is applied and the Primary bit is
                    // dropped.
                    if (false == primary.GetBrush().yyt() || this.acsg.amzo > 1e-06 && this.acsg.amzp > 1e-06)
                    {
                        primary.GetBrush().__nd90723100fe9c000f05c37fd(this.GetScope(), this.acsg);
                        double rotation;
                        // The false argument marks the stroke side and the secondary call passes
                        // true. shaded is shared by reference between both calls. A returned
                        // colour counts as applied even when TryAppendShading itself returns
                        // false, and that colour's rotation replaces PrimaryRotation.
                        applied = writer.TryAppendShading(primary.GetBrush(), false, ref shaded, out var color, out rotation);
                        if (color != null)
                        {
                            state.PrimaryRotation = rotation;
                            writer.SetStrokeColor(color.GetComponents());
                            applied = true;
                        }
                    }
                    // Clearing the bit also removes this side from the returned mode and from the
                    // rotation step at the end.
                    if (!applied)
                    {
                        mode &= ~(DrawMode.Primary);
                    }
                }
                else if (primary.HasGradient())
                {
                    // The gradient's ztw overwrites any PrimaryRotation read from attributes, so
                    // it is this value that later reaches AppendYDestination.
                    ColorParser gradientColor = primary.GetGradient().ztv();
                    state.PrimaryRotation = primary.GetGradient().ztw();
                    writer.SetStrokeColor(gradientColor.GetComponents());
                }
                else
                {
                    writer.SetStrokeColor(primary.GetComponents());
                }
            }
        }
        if ((mode & allowed & DrawMode.Secondary) != 0)
        {
            ColorParser secondary = state.SecondaryTransform;
            if (secondary != null)
            {
                if (secondary.HasBrush())
                {
                    bool applied = false;
                    // Follows the same size rule as the primary side, with the outcome applied to
                    // the fill colour and the Secondary bit.
                    if (false == secondary.GetBrush().yyt() || this.acsg.amzo > 1e-06 && this.acsg.amzp > 1e-06)
                    {
                        secondary.GetBrush().__nd90723100fe9c000f05c37fd(this.GetScope(), this.acsg);
                        double rotation;
                        applied = writer.TryAppendShading(secondary.GetBrush(), true, ref shaded, out var color, out rotation);
                        if (color != null)
                        {
                            state.SecondaryRotation = rotation;
                            writer.SetFillColor(color.GetComponents());
                            applied = true;
                        }
                    }
                    if (!applied)
                    {
                        mode &= ~(DrawMode.Secondary);
                    }
                }
                else if (secondary.HasGradient())
                {
                    ColorParser gradientColor = secondary.GetGradient().ztv();
                    state.SecondaryRotation = secondary.GetGradient().ztw();
                    writer.SetFillColor(gradientColor.GetComponents());
                }
                else
                {
                    writer.SetFillColor(secondary.GetComponents());
                }
            }
        }
        // Line settings are written only while the Secondary bit is still in mode, and each one
        // only when it has a usable value. The width must be positive, and the ratio must be above
        // 0; since ratios below 1 are stored as -1, only ratios of 1 or more reach SetMiterLimit.
        if ((mode & DrawMode.Secondary) != 0)
        {
            if (state.PrimaryOffset != null)
            {
                double width = state.PrimaryOffset.ToPoints();
                if (width > 0d)
                {
                    writer.SetLineWidth(width);
                }
            }
            if (state.Name != null)
            {
                writer.SetLineCap(state.Name);
            }
            if (state.Group != null)
            {
                writer.SetLineJoin(state.Group);
            }
            if (state.Ratio > 0d)
            {
                writer.SetMiterLimit(state.Ratio);
            }
            if (state.Offsets != null)
            {
                // The zero offset is stored in the state itself, so later calls reuse it instead
                // of creating a new one.
                if (state.SecondaryOffset == null)
                {
                    state.SecondaryOffset = new Measurement(0);
                }
                writer.SetDashPattern(state.Offsets, state.SecondaryOffset);
            }
        }
        // Rotations are appended only when they are 0 or more, so the -1 unset value writes
        // nothing, whereas the 0 set by UpdateEnabled is appended.
        if ((mode & DrawMode.Primary) != 0 && state.PrimaryRotation >= 0d)
        {
            writer.AppendYDestination(state.PrimaryRotation);
        }
        if ((mode & DrawMode.Secondary) != 0 && state.SecondaryRotation >= 0d)
        {
            writer.AppendXDestination(state.SecondaryRotation);
        }
        return mode;
    }

    /// <summary>
    /// Chooses one writer operation from three things: whether the primary side applies, whether
    /// the secondary side applies, and whether Trigger equals a fixed table string. CloseAndStroke
    /// follows in every case. The secondary side applies only when Secondary is in mode,
    /// SecondaryTransform is set and PrimaryOffset is either missing or above 0 points; for
    /// example, an offset of 0 disables it.
    /// </summary>
    public void DispatchEvent(ContentStreamWriter writer, DrawMode mode)
    {
        ButtonEventState state = (ButtonEventState)this.acsh;
        bool secondary = (mode & DrawMode.Secondary) != 0 && state.SecondaryTransform != null && (state.PrimaryOffset == null || (state.PrimaryOffset.ToPoints() > 0d));
        if ((mode & DrawMode.Primary) != 0 && state.PrimaryTransform != null)
        {
            // With primary present, a Trigger match selects ClipEvenOdd or RestoreState, and no
            // match selects Clip or SaveState, the first of each pair being used when the
            // secondary side applies.
            if (state.Trigger == StringTable.adwg(1990286979))
            {
                if (secondary)
                {
                    writer.ClipEvenOdd();
                }
                else
                {
                    writer.RestoreState();
                }
            }
            else if (secondary)
            {
                writer.Clip();
            }
            else
            {
                writer.SaveState();
            }
        }
        else if (secondary)
        {
            writer.FillAndStroke();
        }
        else
        {
            writer.Stroke();
        }
        writer.CloseAndStroke();
    }
    /// <summary>
    /// Carries the per-element values that the controller reads and writes. Ratio and both
    /// rotations start at -1 to mean unset, and every reference field starts null.
    /// </summary>
    public class ButtonEventState : ElementBase2.Cursor
    {
        public ColorParser PrimaryTransform;
        public ColorParser SecondaryTransform;
        public Measurement PrimaryOffset;
        public string Trigger;
        public string Name;
        public string Group;
        public double Ratio;
        public Measurement[] Offsets;
        public Measurement SecondaryOffset;
        public double PrimaryRotation;
        public double SecondaryRotation;
        public ButtonEventState() : base()
        {
            this.Ratio = -1d;
            this.PrimaryRotation = -1d;
            this.SecondaryRotation = -1d;
        }
        /// <summary>
        /// Produces a fresh state with the constructor defaults, not a copy of this instance's
        /// fields.
        /// </summary>
        public override ElementBase2.Cursor __ne206b58d82add01ce440cdd3()
        {
            return new ButtonEventController.ButtonEventState();
        }
        /// <summary>
        /// A transform or rotation is replaced only when its attribute text is present, and a
        /// transform is also left as it was when the text equals the table sentinel. Trigger is
        /// always assigned, so a missing attribute sets it to null.
        /// </summary>
        public static void ReadFromStream(ElementBase2 element, ref ColorParser transform, ref double rotation, ref string trigger)
        {
            string transformText = element.ResolveAttribute(StringTable.adwg(1990286004), LookupFlags.PrimaryTransform);
            if (transformText != null && transformText != StringTable.adwg(1990518150))
            {
                transform = new ColorParser(element, null, transformText, StringTable.adwg(1990286004));
            }
            string rotationText = element.ResolveAttribute(StringTable.adwg(1990286015), LookupFlags.PrimaryRotation);
            if (rotationText != null)
            {
                rotation = PointParser.ParsePercent(rotationText);
            }
            trigger = element.ResolveAttribute(StringTable.adwg(1990286026), LookupFlags.Trigger);
        }
        /// <summary>
        /// Each field follows three cases. A failed lookup takes the inherited value, a found null
        /// gives null for the transform and fallbackRotation for the rotation, and found text is
        /// parsed. Unlike ReadFromStream, the sentinel string here clears the transform to null.
        /// </summary>
        public static void ResolveFromStream(ElementBase2 element, ParseContext2 context, ref ColorParser transform, ref double rotation, ref string trigger, ColorParser inheritedTransform, double inheritedRotation, string inheritedTrigger, double fallbackRotation)
        {
            if (!(context.TryLookup(StringTable.adwg(1990286004), LookupFlags.PrimaryTransform, out var transformText)))
                transform = inheritedTransform;
            else
            {
                transform = (transformText == null || transformText == StringTable.adwg(1990518150)) ? null : new ColorParser(element, context, transformText, StringTable.adwg(1990286004));
            }
            if (!(context.TryLookup(StringTable.adwg(1990286015), LookupFlags.PrimaryRotation, out var rotationText)))
                rotation = inheritedRotation;
            else
                rotation = rotationText == null ? fallbackRotation : PointParser.ParsePercent(rotationText);
            if (!(context.TryLookup(StringTable.adwg(1990286026), LookupFlags.Trigger, out var triggerText)))
            {
                trigger = inheritedTrigger;
                return;
            }
            trigger = triggerText;
        }
        /// <summary>
        /// Follows the same present-only rule as ReadFromStream, with measurements and dash records
        /// parsed against the context's RenderSettings. Name and group are always assigned, and a
        /// ratio below 1 becomes -1; for example, "0.5" gives -1, so Apply skips the miter limit.
        /// </summary>
        public static void ReadFromTag(ElementBase2 element, ref ColorParser transform, ref Measurement offset, ref double rotation, ref string name, ref string group, ref double ratio, ref Measurement[] offsets, ref Measurement secondaryOffset)
        {
            RenderSettings settings = element.GetContext().wae();
            string transformText = element.ResolveAttribute(StringTable.adwg(1990285573), LookupFlags.SecondaryTransform);
            if (transformText != null && transformText != StringTable.adwg(1990518150))
            {
                transform = new ColorParser(element, null, transformText, StringTable.adwg(1990285573));
            }
            string offsetsText;
            string offsetText = element.ResolveAttribute(StringTable.adwg(1990285713), LookupFlags.PrimaryOffset);
            if (offsetText != null)
            {
                offset = Measurement.Parse(offsetText, settings);
            }
            string rotationText = element.ResolveAttribute(StringTable.adwg(1990285700), LookupFlags.SecondaryRotation);
            if (rotationText != null)
            {
                rotation = PointParser.ParsePercent(rotationText);
            }
            name = element.ResolveAttribute(StringTable.adwg(1990285655), LookupFlags.Name);
            group = element.ResolveAttribute(StringTable.adwg(1990285625), LookupFlags.Group);
            string ratioText = element.ResolveAttribute(StringTable.adwg(1990285676), LookupFlags.Ratio);
            if (ratioText != null)
            {
                ratio = PointParser.ParseDouble(ratioText);
                if (ratio < 1d)
                {
                    ratio = -1d;
                }
            }
            offsetsText = element.ResolveAttribute(StringTable.adwg(1990285578), LookupFlags.Offsets);
            if (offsetsText != null && offsetsText != StringTable.adwg(1990518150))
            {
                offsets = PointParser.ParseRecords(offsetsText, settings);
            }
            string secondaryOffsetText = element.ResolveAttribute(StringTable.adwg(1990285601), LookupFlags.SecondaryOffset);
            if (secondaryOffsetText != null)
            {
                secondaryOffset = Measurement.Parse(secondaryOffsetText, settings);
            }
        }
        /// <summary>
        /// Uses the same three-case resolution as ResolveFromStream for all eight fields. A found
        /// null ratio becomes -1, as does a parsed ratio below 1, and the sentinel string clears
        /// the dash offsets to null.
        /// </summary>
        public static void ResolveFromTag(ElementBase2 element, ParseContext2 context, ref ColorParser transform, ref Measurement offset, ref double rotation, ref string name, ref string group, ref double ratio, ref Measurement[] offsets, ref Measurement secondaryOffset, ColorParser inheritedTransform, Measurement inheritedOffset, double inheritedRotation, string inheritedName, string inheritedGroup, double inheritedRatio, Measurement[] inheritedOffsets, Measurement inheritedSecondaryOffset, double fallbackRotation)
        {
            RenderSettings settings = element.GetContext().wae();
            string transformText;
            if (!(context.TryLookup(StringTable.adwg(1990285573), LookupFlags.SecondaryTransform, out transformText)))
                transform = inheritedTransform;
            else
            {
                transform = transformText == null || transformText == StringTable.adwg(1990518150) ? null : new ColorParser(element, context, transformText, StringTable.adwg(1990285573));
            }
            string offsetsText, offsetText;
            if (!(context.TryLookup(StringTable.adwg(1990285713), LookupFlags.PrimaryOffset, out offsetText)))
                offset = inheritedOffset;
            else
            {
                offset = (offsetText == null) ? null : Measurement.Parse(offsetText, settings);
            }
            string rotationText;
            if (!(context.TryLookup(StringTable.adwg(1990285700), LookupFlags.SecondaryRotation, out rotationText)))
                rotation = inheritedRotation;
            else
                rotation = (rotationText == null) ? fallbackRotation : PointParser.ParsePercent(rotationText);
            string ratioText, secondaryOffsetText, nameText;
            if (!(context.TryLookup(StringTable.adwg(1990285655), LookupFlags.Name, out nameText)))
                name = inheritedName;
            else
                name = nameText;
            string groupText;
            if (!(context.TryLookup(StringTable.adwg(1990285625), LookupFlags.Group, out groupText)))
                group = inheritedGroup;
            else
                group = groupText;
            if (!(context.TryLookup(StringTable.adwg(1990285676), LookupFlags.Ratio, out ratioText)))
                ratio = inheritedRatio;
            else if (ratioText == null)
                ratio = -1d;
            else
            {
                ratio = PointParser.ParseDouble(ratioText);
                if (ratio < 1d)
                {
                    ratio = -1d;
                }
            }
            if (!(context.TryLookup(StringTable.adwg(1990285578), LookupFlags.Offsets, out offsetsText)))
                offsets = inheritedOffsets;
            else
            {
                offsets = offsetsText == null || offsetsText == StringTable.adwg(1990518150) ? null : PointParser.ParseRecords(offsetsText, settings);
            }
            if (!(context.TryLookup(StringTable.adwg(1990285601), LookupFlags.SecondaryOffset, out secondaryOffsetText)))
                secondaryOffset = inheritedSecondaryOffset;
            else
                secondaryOffset = secondaryOffsetText == null ? null : Measurement.Parse(secondaryOffsetText, settings);
        }
    }
}
