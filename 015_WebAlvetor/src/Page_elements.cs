/// <summary>
/// Defines a static registry that pairs string-table names with a list of element types, two
/// element classes that describe their own property names and write their parts through an
/// ElementWriter, an immutable bag of projection settings, a loose-equality operator for script
/// values, a small operand class, and a 16.16 fixed-point number. Both element classes follow the
/// same protocol. Constructors either parse from an atom and a parse context or build from another
/// element. Name lists extend the base class's list, and name lookups ask the base class first.
/// Writing sits between an opening writer call, whose false result skips the body, and a closing
/// call in a finally block. Exceptions thrown while writing are passed to the writer instead of
/// propagating.
/// </summary>
internal sealed class ElementTypeRegistry
{
    /// <summary>
    /// Does nothing, because every member of the class is static. Instances therefore carry no
    /// state of their own.
    /// </summary>
    public ElementTypeRegistry()
    {
    }

    /// <summary>
    /// Each entry is fetched from StringTable.adwg while the class's static fields are initialized.
    /// An exception inside adwg therefore shows up as a TypeInitializationException the first time
    /// either array is touched. The readonly modifier fixes only the array reference, so any code
    /// in the assembly can still overwrite individual entries.
    /// </summary>
    public static readonly string[] LookupNames = new string[]
    {
        global::StringTable.adwg(1990495218),
        global::StringTable.adwg(1990494734),
        global::StringTable.adwg(1990494753),
        global::StringTable.adwg(1990494790),
        global::StringTable.adwg(1990494811),
        global::StringTable.adwg(1990494840),
        global::StringTable.adwg(1990494867),
        global::StringTable.adwg(1990494896),
        global::StringTable.adwg(1990494921),
        global::StringTable.adwg(1990494947),
        global::StringTable.adwg(1990494477),
        global::StringTable.adwg(1990494509),
        global::StringTable.adwg(1990494542),
        global::StringTable.adwg(1990494572),
        global::StringTable.adwg(1990494606),
        global::StringTable.adwg(1990494619),
        global::StringTable.adwg(1990494643),
        global::StringTable.adwg(1990494677),
        global::StringTable.adwg(1990494701),
        global::StringTable.adwg(1990494209),
        global::StringTable.adwg(1990494239),
        global::StringTable.adwg(1990494258),
        global::StringTable.adwg(1990494293),
        global::StringTable.adwg(1990494312),
        global::StringTable.adwg(1990494339),
        global::StringTable.adwg(1990494382),
        global::StringTable.adwg(1990494403),
        global::StringTable.adwg(1990494439),
        global::StringTable.adwg(1990496007),
        global::StringTable.adwg(1990496034),
        global::StringTable.adwg(1990496076),
        global::StringTable.adwg(1990496096),
        global::StringTable.adwg(1990496135),
        global::StringTable.adwg(1990496160),
        global::StringTable.adwg(1990496204),
        global::StringTable.adwg(1990496245),
        global::StringTable.adwg(1990495773),
        global::StringTable.adwg(1990495802),
        global::StringTable.adwg(1990495832),
        global::StringTable.adwg(1990495873),
        global::StringTable.adwg(1990495909),
        global::StringTable.adwg(1990495941),
        global::StringTable.adwg(1990495967),
        global::StringTable.adwg(1990495985),
        global::StringTable.adwg(1990495499),
        global::StringTable.adwg(1990495533),
        global::StringTable.adwg(1990495559),
        global::StringTable.adwg(1990495577),
        global::StringTable.adwg(1990495603),
        global::StringTable.adwg(1990495637),
        global::StringTable.adwg(1990495663),
        global::StringTable.adwg(1990495694),
        global::StringTable.adwg(1990495712),
        global::StringTable.adwg(1990495236),
        global::StringTable.adwg(1990495251),
        global::StringTable.adwg(1990495293),
        global::StringTable.adwg(1990495332),
        global::StringTable.adwg(1990495363),
        global::StringTable.adwg(1990495406),
        global::StringTable.adwg(1990495432),
        global::StringTable.adwg(1990495473),
        global::StringTable.adwg(1990492955),
        global::StringTable.adwg(1990492995),
        global::StringTable.adwg(1990493033),
        global::StringTable.adwg(1990493072),
        global::StringTable.adwg(1990493118),
        global::StringTable.adwg(1990493156),
        global::StringTable.adwg(1990492674),
        global::StringTable.adwg(1990492704),
        global::StringTable.adwg(1990492735),
        global::StringTable.adwg(1990492753),
        global::StringTable.adwg(1990492776),
        global::StringTable.adwg(1990492806),
        global::StringTable.adwg(1990492825),
        global::StringTable.adwg(1990492854),
        global::StringTable.adwg(1990492878),
        global::StringTable.adwg(1990492901),
        global::StringTable.adwg(1990492921),
        global::StringTable.adwg(1990492441),
        global::StringTable.adwg(1990492476),
        global::StringTable.adwg(1990492503),
        global::StringTable.adwg(1990492523),
        global::StringTable.adwg(1990492559),
        global::StringTable.adwg(1990492578),
        global::StringTable.adwg(1990492600),
        global::StringTable.adwg(1990492637),
        global::StringTable.adwg(1990492668),
        global::StringTable.adwg(1990492169),
        global::StringTable.adwg(1990492194),
        global::StringTable.adwg(1990492218),
        global::StringTable.adwg(1990492248),
        global::StringTable.adwg(1990492285),
        global::StringTable.adwg(1990492297),
        global::StringTable.adwg(1990492320),
        global::StringTable.adwg(1990492358),
        global::StringTable.adwg(1990492379),
        global::StringTable.adwg(1990492415),
        global::StringTable.adwg(1990493974),
        global::StringTable.adwg(1990493986),
        global::StringTable.adwg(1990494012),
        global::StringTable.adwg(1990494036),
        global::StringTable.adwg(1990494056),
        global::StringTable.adwg(1990494081),
        global::StringTable.adwg(1990494107),
        global::StringTable.adwg(1990494131),
        global::StringTable.adwg(1990494173),
        global::StringTable.adwg(1990494206),
        global::StringTable.adwg(1990493725),
        global::StringTable.adwg(1990493758),
        global::StringTable.adwg(1990493785),
        global::StringTable.adwg(1990493817),
        global::StringTable.adwg(1990493860),
        global::StringTable.adwg(1990493881),
        global::StringTable.adwg(1990493914),
        global::StringTable.adwg(1990493945),
        global::StringTable.adwg(1990493471),
        global::StringTable.adwg(1990493500),
        global::StringTable.adwg(1990493523),
        global::StringTable.adwg(1990493552),
        global::StringTable.adwg(1990493582),
        global::StringTable.adwg(1990493606),
        global::StringTable.adwg(1990493626),
        global::StringTable.adwg(1990493662),
        global::StringTable.adwg(1990493694),
        global::StringTable.adwg(1990493202),
        global::StringTable.adwg(1990493232),
        global::StringTable.adwg(1990493270),
        global::StringTable.adwg(1990493301),
        global::StringTable.adwg(1990493333),
        global::StringTable.adwg(1990493367),
        global::StringTable.adwg(1990493396),
        global::StringTable.adwg(1990493431),
        global::StringTable.adwg(1990490890),
        global::StringTable.adwg(1990490927),
        global::StringTable.adwg(1990490965),
        global::StringTable.adwg(1990490986),
        global::StringTable.adwg(1990491023),
        global::StringTable.adwg(1990491053),
        global::StringTable.adwg(1990491075),
        global::StringTable.adwg(1990491122),
        global::StringTable.adwg(1990490649),
        global::StringTable.adwg(1990490682),
        global::StringTable.adwg(1990490706),
        global::StringTable.adwg(1990490739),
        global::StringTable.adwg(1990490788),
        global::StringTable.adwg(1990490829),
        global::StringTable.adwg(1990490869),
        global::StringTable.adwg(1990490395),
        global::StringTable.adwg(1990490419),
        global::StringTable.adwg(1990490449),
        global::StringTable.adwg(1990490481),
        global::StringTable.adwg(1990490525),
        global::StringTable.adwg(1990490553),
        global::StringTable.adwg(1990490591),
        global::StringTable.adwg(1990490603),
        global::StringTable.adwg(1990490125),
        global::StringTable.adwg(1990490153),
        global::StringTable.adwg(1990490179),
        global::StringTable.adwg(1990490202),
        global::StringTable.adwg(1990490226),
        global::StringTable.adwg(1990490251),
        global::StringTable.adwg(1990490284),
        global::StringTable.adwg(1990490308),
        global::StringTable.adwg(1990490333),
        global::StringTable.adwg(1990490364),
        global::StringTable.adwg(1990491921),
        global::StringTable.adwg(1990491959),
        global::StringTable.adwg(1990491989),
        global::StringTable.adwg(1990492011),
        global::StringTable.adwg(1990492040),
        global::StringTable.adwg(1990492077),
        global::StringTable.adwg(1990492096),
        global::StringTable.adwg(1990492120),
        global::StringTable.adwg(1990492151),
        global::StringTable.adwg(1990491662),
        global::StringTable.adwg(1990491686),
        global::StringTable.adwg(1990491706),
        global::StringTable.adwg(1990491738),
        global::StringTable.adwg(1990491783),
        global::StringTable.adwg(1990491820),
        global::StringTable.adwg(1990491854),
        global::StringTable.adwg(1990491884),
        global::StringTable.adwg(1990491393),
        global::StringTable.adwg(1990491431),
        global::StringTable.adwg(1990491440),
        global::StringTable.adwg(1990491467),
        global::StringTable.adwg(1990491489),
        global::StringTable.adwg(1990491518),
        global::StringTable.adwg(1990491531),
        global::StringTable.adwg(1990491564),
        global::StringTable.adwg(1990491599),
        global::StringTable.adwg(1990491622),
        global::StringTable.adwg(1990491142),
        global::StringTable.adwg(1990491181),
        global::StringTable.adwg(1990491208),
        global::StringTable.adwg(1990491249),
        global::StringTable.adwg(1990491274),
        global::StringTable.adwg(1990491317),
        global::StringTable.adwg(1990491360),
        global::StringTable.adwg(1990488838),
        global::StringTable.adwg(1990488860),
        global::StringTable.adwg(1990488892),
        global::StringTable.adwg(1990488915),
        global::StringTable.adwg(1990488954),
        global::StringTable.adwg(1990488994),
        global::StringTable.adwg(1990489017),
        global::StringTable.adwg(1990489043),
        global::StringTable.adwg(1990489076),
        global::StringTable.adwg(1990488596),
        global::StringTable.adwg(1990488623),
        global::StringTable.adwg(1990488642),
        global::StringTable.adwg(1990488679),
        global::StringTable.adwg(1990488710),
        global::StringTable.adwg(1990488730),
        global::StringTable.adwg(1990488761),
        global::StringTable.adwg(1990488796),
        global::StringTable.adwg(1990488818),
        global::StringTable.adwg(1990488337),
        global::StringTable.adwg(1990488375),
        global::StringTable.adwg(1990488401),
        global::StringTable.adwg(1990488434),
        global::StringTable.adwg(1990488479),
        global::StringTable.adwg(1990488498),
        global::StringTable.adwg(1990488541),
        global::StringTable.adwg(1990488068),
        global::StringTable.adwg(1990488098),
        global::StringTable.adwg(1990488135),
        global::StringTable.adwg(1990488165),
        global::StringTable.adwg(1990488196),
        global::StringTable.adwg(1990488210),
        global::StringTable.adwg(1990488244),
        global::StringTable.adwg(1990488265),
        global::StringTable.adwg(1990488297),
        global::StringTable.adwg(1990489864),
        global::StringTable.adwg(1990489883),
        global::StringTable.adwg(1990489912),
        global::StringTable.adwg(1990489943),
        global::StringTable.adwg(1990489962),
        global::StringTable.adwg(1990489997),
        global::StringTable.adwg(1990490020),
        global::StringTable.adwg(1990490043),
        global::StringTable.adwg(1990490077),
        global::StringTable.adwg(1990490090),
        global::StringTable.adwg(1990489602),
        global::StringTable.adwg(1990489637),
        global::StringTable.adwg(1990489661),
        global::StringTable.adwg(1990489692),
        global::StringTable.adwg(1990489713),
        global::StringTable.adwg(1990489742),
        global::StringTable.adwg(1990489764),
        global::StringTable.adwg(1990489798),
        global::StringTable.adwg(1990489839),
        global::StringTable.adwg(1990489354),
        global::StringTable.adwg(1990489396),
        global::StringTable.adwg(1990489416),
        global::StringTable.adwg(1990489463),
        global::StringTable.adwg(1990489483),
        global::StringTable.adwg(1990489524),
        global::StringTable.adwg(1990489551),
        global::StringTable.adwg(1990489580),
        global::StringTable.adwg(1990489091),
        global::StringTable.adwg(1990489121),
        global::StringTable.adwg(1990489144),
        global::StringTable.adwg(1990489188),
        global::StringTable.adwg(1990489209),
        global::StringTable.adwg(1990489255),
        global::StringTable.adwg(1990489287),
        global::StringTable.adwg(1990489305),
        global::StringTable.adwg(1990486791),
        global::StringTable.adwg(1990486818),
        global::StringTable.adwg(1990486849),
        global::StringTable.adwg(1990486881),
        global::StringTable.adwg(1990486912),
        global::StringTable.adwg(1990486942),
        global::StringTable.adwg(1990486973),
        global::StringTable.adwg(1990487012),
        global::StringTable.adwg(1990486533),
        global::StringTable.adwg(1990486547),
        global::StringTable.adwg(1990486591),
        global::StringTable.adwg(1990486615),
        global::StringTable.adwg(1990486633),
        global::StringTable.adwg(1990486669),
        global::StringTable.adwg(1990486691),
        global::StringTable.adwg(1990486725),
        global::StringTable.adwg(1990486752),
        global::StringTable.adwg(1990486281),
        global::StringTable.adwg(1990486305),
        global::StringTable.adwg(1990486331),
        global::StringTable.adwg(1990486365),
        global::StringTable.adwg(1990486393),
        global::StringTable.adwg(1990486420),
        global::StringTable.adwg(1990486443),
        global::StringTable.adwg(1990486476),
        global::StringTable.adwg(1990486496),
        global::StringTable.adwg(1990486524),
        global::StringTable.adwg(1990486038),
        global::StringTable.adwg(1990486058),
        global::StringTable.adwg(1990486081),
        global::StringTable.adwg(1990486126),
        global::StringTable.adwg(1990486150),
        global::StringTable.adwg(1990486172),
        global::StringTable.adwg(1990486195),
        global::StringTable.adwg(1990486225),
        global::StringTable.adwg(1990486249),
        global::StringTable.adwg(1990487823),
        global::StringTable.adwg(1990487854),
        global::StringTable.adwg(1990487886),
        global::StringTable.adwg(1990487917),
        global::StringTable.adwg(1990487936),
        global::StringTable.adwg(1990487975)
    };

    /// <summary>
    /// The typeof operands are resolved at compile time, so building this array cannot fail at run
    /// time. Any lookup by position depends on the order kept here, because inserting or removing
    /// an entry shifts every later index. The two generic entries are closed over Element, so each
    /// one matches only that exact instantiation and no other type argument.
    /// </summary>
    public static readonly System.Type[] KnownTypes = new System.Type[]
    {
        typeof(global::ElementGroup6),
        typeof(global::ImageSettings),
        typeof(global::ImageElement2),
        typeof(global::ImageOptionsElement),
        typeof(global::AtomElement),
        typeof(global::ItemCountElement),
        typeof(global::NoteElement),
        typeof(global::abn),
        typeof(global::beu),
        typeof(global::StrokeStyleElement),
        typeof(global::LayoutElement7),
        typeof(global::ListElement4),
        typeof(global::SummaryElement),
        typeof(global::csz),
        typeof(global::FormElement),
        typeof(global::HeaderElement),
        typeof(global::GroupElement11),
        typeof(global::PageElement),
        typeof(global::ResourceTableElement),
        typeof(global::BorderElement),
        typeof(global::RangeListElement),
        typeof(global::NumericArrayElement),
        typeof(global::ArrayObject),
        typeof(global::IndexedChildElement),
        typeof(global::AnnotationDictionary),
        typeof(global::AppearanceElement),
        typeof(global::CompositeElement),
        typeof(global::LabelElement4),
        typeof(global::ContentElement3),
        typeof(global::PlainElementWrapper),
        typeof(global::TextFormField),
        typeof(global::ReferenceElement2),
        typeof(global::DocumentField),
        typeof(global::ElementBlock),
        typeof(global::im),
        typeof(global::ColorMatrixElement),
        typeof(global::DoubleTripleElement),
        typeof(global::DoubleArrayElement),
        typeof(global::ContainerRecord),
        typeof(global::StringListElement),
        typeof(global::NamedListElement),
        typeof(global::GridSettingsElement),
        typeof(global::TransformDictionary),
        typeof(global::bcd),
        typeof(global::clf),
        typeof(global::GeometryElement),
        typeof(global::CompositeRecord),
        typeof(global::MetricsElement),
        typeof(global::NumericListElement),
        typeof(global::GridElement),
        typeof(global::TitledElement),
        typeof(global::ActionsElement),
        typeof(global::ToggleElement),
        typeof(global::PairElement),
        typeof(global::TextListElement),
        typeof(global::DualArrayElement),
        typeof(global::RibbonElement),
        typeof(global::FormElement3),
        typeof(global::ContentContainer),
        typeof(global::btb),
        typeof(global::XObjectElement),
        typeof(global::StringValueElement),
        typeof(global::ScaledElement),
        typeof(global::TextElement6),
        typeof(global::ValueElement2),
        typeof(global::NamedArrayObject),
        typeof(global::cnc),
        typeof(global::ListElement3),
        typeof(global::bkx),
        typeof(global::DataElement),
        typeof(global::ShapeStyleElement),
        typeof(global::NamedElementList),
        typeof(global::HeaderElement2),
        typeof(global::MetadataElement2),
        typeof(global::TitledElement2),
        typeof(global::FormattedTextElement),
        typeof(global::AnnotationElement),
        typeof(global::IntegerGroupElement),
        typeof(global::ValueElement4),
        typeof(global::ImageElement),
        typeof(global::MarkupElement2),
        typeof(global::LayoutElement4),
        typeof(global::NameElement2),
        typeof(global::ContentElement),
        typeof(global::StyleElement),
        typeof(global::AttributeElement),
        typeof(global::RangeElement3),
        typeof(global::ImageLayerElement),
        typeof(global::TypeRefElement),
        typeof(global::bpb),
        typeof(global::TextRecord),
        typeof(global::StyledElement2),
        typeof(global::FieldSetElement),
        typeof(global::TextValueElement),
        typeof(global::bdi),
        typeof(global::OptionListElement),
        typeof(global::ShapeElement),
        typeof(global::ColumnElement),
        typeof(global::ContainerElement3),
        typeof(global::AnnotationElement2),
        typeof(global::LayoutElement3),
        typeof(global::CompositeElement3),
        typeof(global::RangeElement4),
        typeof(global::ElementGroup4),
        typeof(global::TextElement8),
        typeof(global::GroupElement4),
        typeof(global::cxa),
        typeof(global::PdfDictionaryElement),
        typeof(global::ExtraElement),
        typeof(global::ShapeElement2),
        typeof(global::TextFieldElement),
        typeof(global::LinkElement5),
        typeof(global::ChildElement2),
        typeof(global::ValueElement5),
        typeof(global::GroupElement9),
        typeof(global::ContentElement5),
        typeof(global::NamedValueElement3),
        typeof(global::agi),
        typeof(global::StyledElement3),
        typeof(global::WrapperElement),
        typeof(global::ChoiceFormField),
        typeof(global::BorderedElement),
        typeof(global::LevelElement),
        typeof(global::LineStyleElement),
        typeof(global::ArrayTitledElement),
        typeof(global::aee),
        typeof(global::ValueSeriesElement),
        typeof(global::cbh),
        typeof(global::DoubleListElement),
        typeof(global::ContentElement4),
        typeof(global::ContentElement6),
        typeof(global::ListElement),
        typeof(global::BooleanChildElement),
        typeof(global::TitledTextElement),
        typeof(global::LabelElement3),
        typeof(global::LabelElement),
        typeof(global::FormFieldBase),
        typeof(global::ElementGroup2),
        typeof(global::TextRunStyle),
        typeof(global::RangeCheckElement),
        typeof(global::LabelNode),
        typeof(global::BoxElement),
        typeof(global::BoundedArrayElement),
        typeof(global::LayoutElement),
        typeof(global::pj),
        typeof(global::ComponentSetElement),
        typeof(global::IconElement),
        typeof(global::bpq),
        typeof(global::LinkElement3),
        typeof(global::aec),
        typeof(global::GroupElement6),
        typeof(global::ChildrenElement),
        typeof(global::LinkElement2),
        typeof(global::ReferenceElement),
        typeof(global::CompositeElement7),
        typeof(global::QuadTextElement),
        typeof(global::agk),
        typeof(global::CheckableInputElement),
        typeof(global::LabelElement5),
        typeof(global::RangeElement6),
        typeof(global::ElementNode2),
        typeof(global::FieldGroupElement),
        typeof(global::dcb),
        typeof(global::ElementList),
        typeof(global::MarkerElement),
        typeof(global::ValueElement3),
        typeof(global::ActionElement2),
        typeof(global::WriterElement),
        typeof(global::GroupElement5),
        typeof(global::BasicElement),
        typeof(global::ElementWrapper4),
        typeof(global::LockedElement),
        typeof(global::RangeElement5),
        typeof(global::IntArrayElement),
        typeof(global::IntegerArrayElement),
        typeof(global::GroupElement),
        typeof(global::ChildElement),
        typeof(global::ConfigElement),
        typeof(global::SourceInfo),
        typeof(global::ElementGroup3),
        typeof(global::cld),
        typeof(global::ArrayElementGroup),
        typeof(global::SequenceElement),
        typeof(global::FormElement2),
        typeof(global::ActionElement),
        typeof(global::BlockContainer),
        typeof(global::RangeElement2),
        typeof(global::ChildListElement),
        typeof(global::CompositeElement4),
        typeof(global::ScriptElement),
        typeof(global::TableElement),
        typeof(global::ColorSpaceElement2),
        typeof(global::LevelRecord),
        typeof(global::CollectionElement),
        typeof(global::StringListElement2),
        typeof(global::StripElement),
        typeof(global::StampElement),
        typeof(global::StructuredElement),
        typeof(global::dej),
        typeof(global::ContainerElement),
        typeof(global::DrawingGroup),
        typeof(global::bwz),
        typeof(global::fn),
        typeof(global::FieldValueElement),
        typeof(global::GroupElement2),
        typeof(global::FormFieldElement),
        typeof(global::GroupElement8),
        typeof(global::ItemElement),
        typeof(global::WrapperElement2),
        typeof(global::CompositeElement5),
        typeof(global::StyledElement),
        typeof(global::IntListElement),
        typeof(global::ContainerElement2),
        typeof(global::TypedElementList),
        typeof(global::ArgumentElement),
        typeof(global::TextSettingElement),
        typeof(global::LabelElement2),
        typeof(global::ResourceArrayElement),
        typeof(global::ShapePairElement),
        typeof(global::ContainerElement6),
        typeof(global::ColumnLayout),
        typeof(global::TextStyleElement),
        typeof(global::TextBlock),
        typeof(global::RangeElement),
        typeof(global::ConfigElement2),
        typeof(global::BorderStyleElement),
        typeof(global::cn),
        typeof(global::LinkAction),
        typeof(global::DualTextElement),
        typeof(global::HeaderPart),
        typeof(global::czf),
        typeof(global::ListSettings),
        typeof(global::ChildElement3),
        typeof(global::ContentElement2),
        typeof(global::CollectionElement2),
        typeof(global::FontElement2),
        typeof(global::AnnotationEntry),
        typeof(global::BorderStyleElement2),
        typeof(global::CompositeElement6),
        typeof(global::LimitElement),
        typeof(global::TextElement),
        typeof(global::DocumentElement),
        typeof(global::AnchorElement),
        typeof(global::dgh),
        typeof(global::ArrayStyleElement),
        typeof(global::ValueElement),
        typeof(global::ColorSpaceElement3),
        typeof(global::MatrixElement2),
        typeof(global::BoxSpacingElement),
        typeof(global::cl),
        typeof(global::LayoutElement2),
        typeof(global::DoubleArrayElement3),
        typeof(global::ob),
        typeof(global::GeometryRecord),
        typeof(global::CaptionElement),
        typeof(global::ListItemElement),
        typeof(global::MetadataElement3),
        typeof(global::ElementWrapper3),
        typeof(global::BooleanFlagsElement),
        typeof(global::PageTree),
        typeof(global::SectionElement),
        typeof(global::LinkElement),
        typeof(global::NamedElement),
        typeof(global::NamedReferenceElement),
        typeof(global::cek),
        typeof(global::MarkupElement),
        typeof(global::LinkedElement2),
        typeof(global::MarkupAnnotation),
        typeof(global::ValueListElement),
        typeof(global::NamedValueElement),
        typeof(global::ListRecord),
        typeof(global::GroupElement10),
        typeof(global::ContainerElement8),
        typeof(global::SeriesElement),
        typeof(global::ElementWrapper),
        typeof(global::ChildGroupElement),
        typeof(global::btc),
        typeof(global::TextNode),
        typeof(global::GroupElement7),
        typeof(global::PanelElement),
        typeof(global::LayoutElement6),
        typeof(global::FlagsElement),
        typeof(global::GroupElement3),
        typeof(global::TitledArrayElement),
        typeof(global::ElementContainer),
        typeof(global::MetadataElement),
        typeof(global::LayoutElement5),
        typeof(global::ReportSection),
        typeof(global::ExtentElement),
        typeof(global::VectorElement),
        typeof(global::ChildContainerElement),
        typeof(global::Destination),
        typeof(global::PageDecorator),
        typeof(global::MatrixElement),
        typeof(global::ElementCollection2<global::WebAlvetor.IG.Elements.Element>),
        typeof(global::TypedElementList2<global::WebAlvetor.IG.Elements.Element>),
        typeof(global::RectangleElement),
        typeof(global::TextElement3),
        typeof(global::oa),
        typeof(global::ResourceElement),
        typeof(global::ContainerElement7),
        typeof(global::LinkedElement),
        typeof(global::ColorSpaceElement),
        typeof(global::TypedElementFilter),
        typeof(global::NameListElement),
        typeof(global::WrapperElement3),
        typeof(global::AnnotationElement3),
        typeof(global::io),
        typeof(global::ContentWrapper),
        typeof(global::HeaderedElement)
    };
}
internal sealed partial class ChildrenElement : global::FormField
{
    /// <summary>
    /// The attribute hides these three parts from debugger variable windows. Reset sets all three
    /// back to null, so any reader must handle a null part.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::GroupElement4 FirstPart;

    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::NamedValueElement3 SecondPart;

    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::LinkElement2 ThirdPart;

    /// <summary>
    /// Every other constructor chains here through this(), so base initialization always runs
    /// before parsing or the mode switch.
    /// </summary>
    public ChildrenElement()
        : base()
    {
    }

    /// <summary>
    /// Builds the element by parsing an atom within a parse context. When the parse helper returns
    /// false the constructor throws ArgumentException, so this path never hands a partly parsed
    /// instance to the caller.
    /// </summary>
    public ChildrenElement(global::WebAlvetor.IG.Atoms.Atom atom, global::ParseContext context)
        : this()
    {
        if (!__nd9102399f31803ef01d79549(atom, context))
        {
            throw new global::System.ArgumentException(global::StringTable.adwg(1990498551));
        }
    }

    /// <summary>
    /// Same as the atom overload, but the parse works from the context alone. A false result again
    /// becomes an ArgumentException with its own message from the string table.
    /// </summary>
    public ChildrenElement(global::ParseContext context)
        : this()
    {
        if (!__nd9102399f31803ef01d79549(context))
        {
            throw new global::System.ArgumentException(global::StringTable.adwg(1990500139));
        }
    }

    /// <summary>
    /// Builds the element from another element. The mode only decides whether algc is called and
    /// with which argument before the source's algm() result is applied.
    /// </summary>
    public ChildrenElement(global::WebAlvetor.IG.Elements.Element source, global::InitMode mode = default)
        : this()
    {
        // When mode is neither Enabled nor Disabled, no algc call is made here. Whatever the base
        // constructor established then stays in place.
        switch (mode)
        {
            case global::InitMode.Enabled:
                {
                    algc(true);
                    break;
                }

            case global::InitMode.Disabled:
                {
                    algc(false);
                    break;
                }
        }
        // Runs after the switch for every mode, so any algc call has already happened by the time
        // the source's data is passed in.
        __ne206b58d82add01ce440cdd3(source.algm());
    }

    /// <summary>
    /// The base class's names are added first, so the list holds the base keys and then these
    /// three. AddRange does not remove duplicates, so a name the base already added would appear
    /// twice.
    /// </summary>
    internal override void AddKeys(global::System.Collections.Generic.List<string> keys)
    {
        base.AddKeys(keys);
        keys.AddRange(new string[] { global::StringTable.adwg(1990524646), global::StringTable.adwg(1990481291), global::StringTable.adwg(1990474368) });
    }

    /// <summary>
    /// A nonzero classification from the base class is returned as is, so names below cannot
    /// override a meaning the base already gives. Matching uses string ==, which is ordinal and
    /// case-sensitive. A name that matches nothing returns the base result, which at that point is
    /// 0.
    /// </summary>
    public override global::ElementFlags GetNodeType(string name)
    {
        global::ElementFlags flags = base.GetNodeType(name);
        if (flags != 0)
        {
            return flags;
        }
        if (name == global::StringTable.adwg(1990524646))
        {
            flags = global::ElementFlags.Child;
        }
        else if (name == global::StringTable.adwg(1990481291))
        {
            flags = global::ElementFlags.Child;
        }
        else if (name == global::StringTable.adwg(1990495209))
        {
            flags = global::ElementFlags.Child;
        }
        else if (name == global::StringTable.adwg(1990474368))
        {
            flags = global::ElementFlags.Child;
        }
        return flags;
    }

    /// <summary>
    /// Writes the base content and then four named sections in a fixed order. Each section follows
    /// the same shape: the section name goes to the writer, the value is fetched, a null value
    /// usually gets the __n939bf9a9f8b22deef6899a7c call, and a non-null value writes itself.
    /// </summary>
    public override void Write(global::ElementWriter writer)
    {
        try
        {
            // A false result skips all writing. Because this return sits inside the try block, the
            // finally block still runs algk(null) and the closing writer call, so the opening and
            // closing calls stay paired even on this path.
            if (!writer.__n44b977c5a62e178b77d1971d((global::WebAlvetor.IG.Elements.Element)this))
            {
                return;
            }
            // Base content is written before the algk(writer) call and before any section of this
            // class. In the output, base data therefore always comes first.
            base.Write(writer);
            // The writer is handed to algk here and null is handed to it in the finally block. The
            // setting therefore lasts exactly as long as this call, including when an exception
            // ends it early.
            algk(writer);
            writer.__n44b977c5a62e178b77d1971d(global::StringTable.adwg(1990524646));
            // A null kind gets the __n939bf9a9f8b22deef6899a7c call. A kind equal to the string
            // compared on the next test gets neither that call nor a written value, so only other
            // non-null kinds reach the writer.
            string kind = GetKind();
            if (kind == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }
            if (kind != global::StringTable.adwg(1990499979) && kind != null)
            {
                writer.__nb37deacc37298ade0c624e89(kind);
            }
            writer.__n44b977c5a62e178b77d1971d(global::StringTable.adwg(1990481291));
            global::GroupElement4 first = sij();
            if (first == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }
            if (first != null)
            {
                // The call on algj() happens only when the part's algn() is null and algj() itself
                // is non-null. When it happens, it always runs before the part's Serialize and
                // never after it.
                if (first.algn() == null && algj() != null)
                {
                    algj().__ne3881a5bc3975940b2d1c5f9();
                }
                first.Serialize(writer);
            }
            writer.__n44b977c5a62e178b77d1971d(global::StringTable.adwg(1990495209));
            // Unlike the first and third parts, a null second part triggers no
            // __n939bf9a9f8b22deef6899a7c call. Its section then consists only of the name written
            // just above.
            global::NamedValueElement3 second = sil();
            if (second != null)
            {
                if (second.algn() == null && algj() != null)
                {
                    algj().__ne3881a5bc3975940b2d1c5f9();
                }
                second.WriteTo(writer);
            }
            writer.__n44b977c5a62e178b77d1971d(global::StringTable.adwg(1990474368));
            // The third part writes itself through __nb9b449f3254bc431ac4e9941 rather than a
            // Serialize-style method. It has no algn()/algj() step before it.
            global::LinkElement2 third = sin();
            if (third == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }
            if (third != null)
            {
                third.__nb9b449f3254bc431ac4e9941(writer);
            }
            return;
        }
        catch (global::System.Exception ex)
        {
            writer.__n5af374e949600c2c55db5594(this, ex);
            return;
        }
        finally
        {
            // Runs on normal completion, on the early return and after a caught exception. It
            // undoes the algk(writer) setting and closes the bracket opened by the first writer
            // call.
            algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }

    /// <summary>
    /// The base state is reset first, and then the three parts are dropped. The parts become null
    /// rather than empty objects, so code reading them afterwards must handle null.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        FirstPart = null;
        SecondPart = null;
        ThirdPart = null;
    }
}
internal sealed partial class TitledArrayElement : global::Annotation
{
    /// <summary>
    /// During Serialize, each of these three fields receives algk(algj()) before its section's loop
    /// and algk(null) in that section's own finally block.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::WebAlvetor.IG.Elements.ArrayElement<global::WebAlvetor.IG.Elements.Element> Children;

    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::WebAlvetor.IG.Elements.AtomicArrayElement<string> Texts;

    [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    protected global::WebAlvetor.IG.Elements.ArrayElement<global::TextElement7> Items;

    /// <summary>
    /// Unlike ChildrenElement, the parameterless constructor always calls algc(true). Every other
    /// constructor chains here, so that call always comes before parsing or the mode switch.
    /// </summary>
    public TitledArrayElement()
        : base()
    {
        algc(true);
    }

    /// <summary>
    /// A false result from the parse helper throws ArgumentException, so a failed parse never
    /// yields an instance.
    /// </summary>
    public TitledArrayElement(global::WebAlvetor.IG.Atoms.Atom atom, global::ParseContext context)
        : this()
    {
        if (!__nd9102399f31803ef01d79549(atom, context))
        {
            throw new global::System.ArgumentException(global::StringTable.adwg(1990498551));
        }
    }

    /// <summary>
    /// Context-only variant of the parse constructor. It fails the same way, with a different
    /// message from the string table.
    /// </summary>
    public TitledArrayElement(global::ParseContext context)
        : this()
    {
        if (!__nd9102399f31803ef01d79549(context))
        {
            throw new global::System.ArgumentException(global::StringTable.adwg(1990500139));
        }
    }

    /// <summary>
    /// Because this() has already called algc(true), Enabled repeats that call and Disabled
    /// replaces it with false. Any other mode leaves the true setting from the parameterless
    /// constructor in place before algm() is applied.
    /// </summary>
    public TitledArrayElement(global::WebAlvetor.IG.Elements.Element source, global::InitMode mode = default)
        : this()
    {
        switch (mode)
        {
            case global::InitMode.Enabled:
                {
                    algc(true);
                    break;
                }

            case global::InitMode.Disabled:
                {
                    algc(false);
                    break;
                }
        }
        __ne206b58d82add01ce440cdd3(source.algm());
    }

    /// <summary>
    /// Appends four names after the base class's names, without removing duplicates.
    /// </summary>
    internal override void CollectPropertyNames(global::System.Collections.Generic.List<string> names)
    {
        base.CollectPropertyNames(names);
        names.AddRange(new string[] { global::StringTable.adwg(1990499613), global::StringTable.adwg(1990481799), global::StringTable.adwg(1990496619), global::StringTable.adwg(1990473623) });
    }

    /// <summary>
    /// A nonzero base classification wins. Of the names handled here, only the second is classed as
    /// Attribute and the rest are Property. That second name is also the key GetTitle and SetTitle
    /// pass to alhh and alhi. Unmatched names return 0.
    /// </summary>
    public override global::ElementFlags GetPropertyCode(string name)
    {
        global::ElementFlags flags = base.GetPropertyCode(name);
        if (flags != 0)
        {
            return flags;
        }
        if (name == global::StringTable.adwg(1990499613))
        {
            flags = global::ElementFlags.Property;
        }
        else if (name == global::StringTable.adwg(1990481799))
        {
            flags = global::ElementFlags.Attribute;
        }
        else if (name == global::StringTable.adwg(1990496619))
        {
            flags = global::ElementFlags.Property;
        }
        else if (name == global::StringTable.adwg(1990473623))
        {
            flags = global::ElementFlags.Property;
        }
        else if (name == global::StringTable.adwg(1990473633))
        {
            flags = global::ElementFlags.Property;
        }
        return flags;
    }

    /// <summary>
    /// Uses the same bracket as ChildrenElement.Write: the opening writer call can skip everything,
    /// exceptions go to the writer, and the finally block always clears algk and closes the
    /// bracket.
    /// </summary>
    public override void Serialize(global::ElementWriter writer)
    {
        try
        {
            if (!writer.__n44b977c5a62e178b77d1971d((global::WebAlvetor.IG.Elements.Element)this))
            {
                return;
            }
            base.Serialize(writer);
            algk(writer);
            writer.__n44b977c5a62e178b77d1971d(global::StringTable.adwg(1990499613));
            string kind = GetKind();
            if (kind == null)
            {
                writer.__n939bf9a9f8b22deef6899a7c();
            }
            // The kind that is skipped here is compared against a different table string from the
            // one ChildrenElement uses. Each class therefore omits its own particular kind value.
            if (kind != global::StringTable.adwg(1990483741) && kind != null)
            {
                writer.__nb37deacc37298ade0c624e89(kind);
            }
            writer.__n44b977c5a62e178b77d1971d(global::StringTable.adwg(1990481799));
            GetTitle();
            writer.__n44b977c5a62e178b77d1971d(global::StringTable.adwg(1990496619));
            // Count is read once before the loop, so only the elements present at that moment are
            // visited. Null entries are skipped rather than marked, so the writer sees only
            // non-null children.
            global::WebAlvetor.IG.Elements.ArrayElement<global::WebAlvetor.IG.Elements.Element> children = siu();
            if (children != null)
            {
                int childCount = children.Count;
                try
                {
                    // The try/finally clears Children's algk setting even when a child throws. The
                    // exception then continues to the outer catch, which reports it to the writer.
                    Children.algk(algj());
                    for (int index = 0; index < childCount; index++)
                    {
                        global::WebAlvetor.IG.Elements.Element child = children[index];
                        if (child != null)
                        {
                            child.__nb9b449f3254bc431ac4e9941(writer);
                        }
                    }
                }
                finally
                {
                    Children.algk(null);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(global::StringTable.adwg(1990473623));
            global::System.Collections.Generic.IList<string> texts = siw();
            if (texts != null)
            {
                int textCount = texts.Count;
                try
                {
                    Texts.algk(algj());
                    for (int index = 0; index < textCount; index++)
                    {
                        _ = texts[index];
                    }
                }
                finally
                {
                    Texts.algk(null);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(global::StringTable.adwg(1990473633));
            // Works the same way as the children section, except that each non-null item writes
            // itself through Visit rather than __nb9b449f3254bc431ac4e9941.
            global::WebAlvetor.IG.Elements.ArrayElement<global::TextElement7> items = siy();
            if (items != null)
            {
                int itemCount = items.Count;
                try
                {
                    // As with Children, the field's algk setting is restored to null in the inner
                    // finally before any exception from an item reaches the outer catch.
                    Items.algk(algj());
                    for (int index = 0; index < itemCount; index++)
                    {
                        global::TextElement7 item = items[index];
                        if (item != null)
                        {
                            item.Visit(writer);
                        }
                    }
                }
                finally
                {
                    Items.algk(null);
                }
            }
            return;
        }
        catch (global::System.Exception ex)
        {
            writer.__n5af374e949600c2c55db5594(this, ex);
            return;
        }
        finally
        {
            algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }

    /// <summary>
    /// Reads the value stored under the name that GetPropertyCode classes as Attribute. Whatever
    /// alhh returns for a missing value is passed straight to the caller.
    /// </summary>
    public string GetTitle()
    {
        return alhh(global::StringTable.adwg(1990481799));
    }

    /// <summary>
    /// Stores the value under the same key GetTitle reads, so a later GetTitle sees what alhi kept
    /// for this call.
    /// </summary>
    public void SetTitle(string title)
    {
        alhi(global::StringTable.adwg(1990481799), title);
    }

    /// <summary>
    /// Calls base.Reset first and then drops the three collections. The next Serialize then finds
    /// null fields until something assigns them again.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        Children = null;
        Texts = null;
        Items = null;
    }

    /// <summary>
    /// Private and nested, so only TitledArrayElement code can reach Current. Because the field is
    /// static, one value is shared by all instances, and it starts at its type's default.
    /// </summary>
    private static class SharedCache
    {
        public static global::WebAlvetor.IG.Elements.Element.ElementDefault Current;
    }
}
/// <summary>
/// Every setter is private and only the constructor calls them, so no field changes through this
/// class after construction. The coefficients array is not copied: the constructor stores the
/// caller's reference and GetCoefficients returns that same reference, so changes to its elements
/// show through to every holder.
/// </summary>
internal sealed class ProjectionParameters
{
    private global::AffineMatrix source;

    private double width;

    private double height;

    private global::NativeInvoker2.Offset projection;

    private global::NativeInvoker2.Alignment rule;

    private double[] coefficients;

    private double tolerance;

    private double threshold;

    private double weight;

    /// <summary>
    /// Stores each argument exactly as given, with no range checks. Zero or negative sizes, NaN or
    /// infinite numbers and a null coefficients array are all accepted.
    /// </summary>
    internal ProjectionParameters
    (
        global::AffineMatrix source,
        double width,
        double height,
        global::NativeInvoker2.Offset projection,
        global::NativeInvoker2.Alignment rule,
        double[] coefficients,
        double tolerance,
        double threshold,
        double weight
    )
    {
        // The setters are independent of each other, so the order of these calls has no effect on
        // the result.
        SetSource(source);
        SetWidth(width);
        SetHeight(height);
        SetProjection(projection);
        SetRule(rule);
        SetCoefficients(coefficients);
        SetTolerance(tolerance);
        SetThreshold(threshold);
        SetWeight(weight);
    }

    public global::AffineMatrix GetSource()
    {
        return source;
    }

    private void SetSource(global::AffineMatrix value)
    {
        source = value;
    }

    public double GetWidth()
    {
        return width;
    }

    private void SetWidth(double value)
    {
        width = value;
    }

    public double GetHeight()
    {
        return height;
    }

    private void SetHeight(double value)
    {
        height = value;
    }

    public global::NativeInvoker2.Offset GetProjection()
    {
        return projection;
    }

    private void SetProjection(global::NativeInvoker2.Offset value)
    {
        projection = value;
    }

    public global::NativeInvoker2.Alignment GetRule()
    {
        return rule;
    }

    private void SetRule(global::NativeInvoker2.Alignment value)
    {
        rule = value;
    }

    /// <summary>
    /// Returns the stored array itself. A caller that writes into it changes what every later
    /// reader of this instance sees.
    /// </summary>
    public double[] GetCoefficients()
    {
        return coefficients;
    }

    private void SetCoefficients(double[] value)
    {
        coefficients = value;
    }

    public double GetTolerance()
    {
        return tolerance;
    }

    private void SetTolerance(double value)
    {
        tolerance = value;
    }

    public double GetThreshold()
    {
        return threshold;
    }

    private void SetThreshold(double value)
    {
        threshold = value;
    }

    public double GetWeight()
    {
        return weight;
    }

    private void SetWeight(double value)
    {
        weight = value;
    }
}
/// <summary>
/// Implements loose equality between two script values. Identical references are equal, an object
/// is converted to a primitive when compared with a string or ConstantBase value, strings compare
/// as text, and string, ConstantBase and BooleanValue2 values otherwise compare as doubles.
/// </summary>
internal sealed class EqualsOperator : global::OperatorBase
{
    public EqualsOperator()
    {
        return;
    }

    /// <summary>
    /// Returns the operator's display text from the string table. It does not depend on any
    /// operands.
    /// </summary>
    public override string ToString()
    {
        return global::StringTable.adwg(1990506982);
    }

	[global::System.Runtime.CompilerServices.SpecialName]
    public override global::OperatorKind Kind()
    {
        return global::OperatorKind.Equals2;
    }

    /// <summary>
    /// Returns the boolean result wrapped by context.urs. Errors from fetching the operands or from
    /// converting an object operand are wrapped by context.ury and returned instead of thrown.
    /// </summary>
    public override global::ScriptValue Evaluate(global::EvalContext context)
    {
        global::ScriptValue left;
        global::ScriptValue right;
        // Fills both operands in one call. A non-null result is an error value, and the operands
        // are then not used.
        global::ScriptValue error = context.ush(out left, out right);
        if (error != null)
        {
            return context.ury(error);
        }
        // The same instance on both sides is equal without any conversion, which also covers two
        // references to the same object.
        if (object.ReferenceEquals(left, right))
        {
            return context.urs(true);
        }
        global::ScriptValue.ConstantExpression leftConstant = left as global::ScriptValue.ConstantExpression;
        global::ScriptValue.ConstantExpression rightConstant = right as global::ScriptValue.ConstantExpression;
        // When only the right side is a constant, the left side is converted, but only if the
        // right side is a StringLiteral or a ConstantBase. Any other right-hand value, including a
        // second non-constant, makes the result false immediately.
        if (leftConstant == null)
        {
            if (!(rightConstant is global::ScriptValue.StringLiteral) && !(rightConstant is global::ScriptValue.ConstantBase))
            {
                return context.urs(false);
            }
            // Only a JsObject can be converted to a primitive here. Any other non-constant left
            // value compares unequal.
            global::ScriptValue.JsObject leftObject = left as global::ScriptValue.JsObject;
            if (leftObject == null)
            {
                return context.urs(false);
            }
            // Converts the left object to a primitive through its own conversion routine. The
            // result replaces leftConstant, so the comparisons below see a constant on both sides.
            error = leftObject.__n13b00342b5f47196e82d98a5(context, out leftConstant, global::ValueKind.Primitive);
            if (error != null)
            {
                return context.ury(error);
            }
        }
        else
        {
            // Mirror image of the left-side branch. A constant left operand triggers conversion of
            // a JsObject right operand only when the left side is a StringLiteral or a
            // ConstantBase.
            if (rightConstant == null)
            {
                if (!(leftConstant is global::ScriptValue.StringLiteral) && !(leftConstant is global::ScriptValue.ConstantBase))
                {
                    return context.urs(false);
                }
                global::ScriptValue.JsObject rightObject = right as global::ScriptValue.JsObject;
                if (rightObject == null)
                {
                    return context.urs(false);
                }
                error = rightObject.__n13b00342b5f47196e82d98a5(context, out rightConstant, global::ValueKind.Primitive);
                if (error != null)
                {
                    return context.ury(error);
                }
            }
        }
        // With a string on the left, another string is compared as text. A ConstantBase or
        // BooleanValue2 on the right makes both sides compare as doubles. Any other right-hand
        // value is unequal.
        if (leftConstant is global::ScriptValue.StringLiteral)
        {
            if (rightConstant is global::ScriptValue.StringLiteral)
            {
                // Both texts are produced with the same context.upw() value, and string ==
                // compares them ordinally and case-sensitively.
                return context.urs(leftConstant.AsString(context.upw()) == rightConstant.AsString(context.upw()));
            }
            if (rightConstant is global::ScriptValue.ConstantBase || rightConstant is global::ScriptValue.BooleanValue2)
            {
                // Uses double ==, so if either side converts to NaN the result is false. If both
                // convert to 1.0, the result is true.
                return context.urs(leftConstant.AsDouble(context.upw()) == rightConstant.AsDouble(context.upw()));
            }
            return context.urs(false);
        }
        // Handles a string on the right with a non-string on the left; a string on the left was
        // already handled above. Only ConstantBase or BooleanValue2 on the left leads to a numeric
        // comparison.
        if (rightConstant is global::ScriptValue.StringLiteral)
        {
            if (leftConstant is global::ScriptValue.ConstantBase || leftConstant is global::ScriptValue.BooleanValue2)
            {
                return context.urs(leftConstant.AsDouble(context.upw()) == rightConstant.AsDouble(context.upw()));
            }
            return context.urs(false);
        }
        // Compares two ConstantBase or BooleanValue2 values numerically. If either side is some
        // other constant kind, evaluation falls through to the special-instance checks below.
        if (leftConstant is global::ScriptValue.ConstantBase || leftConstant is global::ScriptValue.BooleanValue2)
        {
            if (rightConstant is global::ScriptValue.ConstantBase || rightConstant is global::ScriptValue.BooleanValue2)
            {
                return context.urs(leftConstant.AsDouble(context.upw()) == rightConstant.AsDouble(context.upw()));
            }
        }
        // The ValueConstants and NullValue singletons are equal to each other. Two references to
        // the same singleton were already caught by the ReferenceEquals test at the top.
        if (object.ReferenceEquals(left, global::ScriptValue.ValueConstants.Instance))
        {
            return context.urs(object.ReferenceEquals(right, global::ScriptValue.NullValue.Instance));
        }
        if (object.ReferenceEquals(left, global::ScriptValue.NullValue.Instance))
        {
            return context.urs(object.ReferenceEquals(right, global::ScriptValue.ValueConstants.Instance));
        }
        // Every combination not matched above is unequal.
        return context.urs(false);
    }
}
/// <summary>
/// Holds a text value and a flag, with no behaviour beyond reporting AtomKind.TextMatch. Both
/// fields are public and start as null and false.
/// </summary>
internal sealed class TextMatchOptions : global::BaseOperand
{
    public string Text;

    public bool IsEnabled;

    public TextMatchOptions()
        : base()
    {
    }

	[global::System.Runtime.CompilerServices.SpecialName]
    public override global::AtomKind Kind()
    {
        return global::AtomKind.TextMatch;
    }
}
/// <summary>
/// A 16.16 fixed-point number. RawValue holds the value times 65536, so the upper 16 bits carry the
/// signed integer part and the lower 16 bits the fraction. The representable range is -32768 up to
/// just under 32768, in steps of 1/65536. As a mutable struct, a setter called on a copy, such as a
/// value returned by a property, changes only that copy.
/// </summary>
internal struct FixedPoint
{
    /// <summary>
    /// Public and writable, so any caller can set a raw value directly, bypassing the range
    /// clamping that the conversion helpers apply.
    /// </summary>
    public int RawValue;

    private FixedPoint(int raw)
    {
        RawValue = raw;
    }

    /// <summary>
    /// 65536 is 1.0 in this scale, because 65536 / 65536 = 1.
    /// </summary>
    public static FixedPoint One()
    {
        return new FixedPoint(65536);
    }

    /// <summary>
    /// For example, FromInt(3) stores 3 × 65536 = 196608, and FromInt(40000) saturates to
    /// int.MaxValue.
    /// </summary>
    public static FixedPoint FromInt(int value)
    {
        return new FixedPoint(ToFixed(value));
    }

    /// <summary>
    /// Rounds to the nearest 1/65536. For example, 1.5f becomes 98304, and NaN becomes 0.
    /// </summary>
    public static FixedPoint FromNumber(float value)
    {
        return new FixedPoint(ToFixed(value));
    }

    public static FixedPoint FromNumber(double value)
    {
        return new FixedPoint(ToFixed(value));
    }

    public static FixedPoint FromNumber(decimal value)
    {
        return new FixedPoint(ToFixed(value));
    }

    /// <summary>
    /// Compares the raw value, so only an exact zero counts. A value of 1/65536 (raw 1) is not
    /// zero.
    /// </summary>
    public bool IsZero()
    {
        return RawValue == 0;
    }

    /// <summary>
    /// True only for a raw value of exactly 65536. A value that rounded to 1.0 from slightly off is
    /// not one unless its raw value also came out as 65536.
    /// </summary>
    public bool IsOne()
    {
        return RawValue == 65536;
    }

    public void SetZero()
    {
        RawValue = 0;
    }

    public void SetOne()
    {
        RawValue = 65536;
    }

    /// <summary>
    /// Exact for every raw value, because a double holds any int exactly and dividing by a power of
    /// two is exact. For example, raw 98304 gives 1.5.
    /// </summary>
    public double ToDouble()
    {
        return RawValue / 65536d;
    }

    /// <summary>
    /// Goes through double first and then narrows to float. Values needing more than 24 significant
    /// bits can lose their lowest fraction bits.
    /// </summary>
    public float ToSingle()
    {
        return (float)(RawValue / 65536d);
    }

    /// <summary>
    /// Decimal division by 65536 is exact here. For example, raw 1 gives 0.0000152587890625.
    /// </summary>
    public decimal ToDecimal()
    {
        return (decimal)RawValue / 65536;
    }

    public void SetInt(int value)
    {
        RawValue = ToFixed(value);
    }

    public void SetNumber(float value)
    {
        RawValue = ToFixed(value);
    }

    public void SetNumber(double value)
    {
        RawValue = ToFixed(value);
    }

    public void SetNumber(decimal value)
    {
        RawValue = ToFixed(value);
    }

    /// <summary>
    /// Saturates instead of wrapping. 32767 gives 2147418112, and anything from 32768 upward gives
    /// int.MaxValue. Anything at or below -32768 gives int.MinValue, which equals -32768 × 65536
    /// exactly.
    /// </summary>
    private static int ToFixed(int value)
    {
        if (value < 32768)
        {
            if (value <= -32768)
            {
                return int.MinValue;
            }
            return value * 65536;
        }
        return int.MaxValue;
    }

    /// <summary>
    /// The comparisons are written as negations so that NaN, which fails every comparison, reaches
    /// the final branch and becomes 0. Positive infinity saturates to int.MaxValue and negative
    /// infinity to int.MinValue.
    /// </summary>
    private static int ToFixed(float value)
    {
        if (!(value >= 32768f))
        {
            if (!(value > -32768f))
            {
                if (!(value <= -32768f))
                {
                    return 0;
                }
                return int.MinValue;
            }
            // Math.Round uses round-half-to-even by default. For example, 1.5 / 65536 scales to
            // 1.5 and rounds to 2, while 0.5 / 65536 scales to 0.5 and rounds to 0.
            return (int)global::System.Math.Round(value * 65536f);
        }
        return int.MaxValue;
    }

    /// <summary>
    /// Same clamping as the float overload, in double precision. NaN gives 0, and each infinity
    /// saturates to its end of the range.
    /// </summary>
    private static int ToFixed(double value)
    {
        if (!(value >= 32768d))
        {
            if (!(value > -32768d))
            {
                if (!(value <= -32768d))
                {
                    return 0;
                }
                return int.MinValue;
            }
            return (int)global::System.Math.Round(value * 65536d);
        }
        return int.MaxValue;
    }

    /// <summary>
    /// Decimal has no NaN, so anything not above -32768 is clamped straight to int.MinValue.
    /// Rounding uses the same half-to-even rule, for example 2.5 / 65536 scales to 2.5 and rounds
    /// to raw 2.
    /// </summary>
    private static int ToFixed(decimal value)
    {
        if (!(value >= 32768m))
        {
            if (!(value > -32768m))
            {
                return int.MinValue;
            }
            return (int)global::System.Math.Round(value * 65536m);
        }
        return int.MaxValue;
    }

    /// <summary>
    /// Formats the double value with the current culture, so the decimal separator depends on the
    /// thread's culture settings.
    /// </summary>
    public override string ToString()
    {
        return ToDouble().ToString();
    }

    /// <summary>
    /// Uses the default struct equality. RawValue is the only field, so Equals agrees with the ==
    /// operator below.
    /// </summary>
    public override bool Equals(object other)
    {
        return base.Equals(other);
    }

    /// <summary>
    /// Uses the default struct hash. Since equal values share the same RawValue, equal instances
    /// get equal hashes.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public static bool operator ==(global::FixedPoint left, global::FixedPoint right)
    {
        return left.RawValue == right.RawValue;
    }

    public static bool operator !=(global::FixedPoint left, global::FixedPoint right)
    {
        return left.RawValue != right.RawValue;
    }

    /// <summary>
    /// The scale is the same positive factor for every value, so comparing raw integers orders the
    /// numbers exactly as comparing their real values would. For example, raw 98304 (1.5) is
    /// greater than raw 65536 (1.0).
    /// </summary>
    public static bool operator <(global::FixedPoint left, global::FixedPoint right)
    {
        return left.RawValue < right.RawValue;
    }

    public static bool operator >(global::FixedPoint left, global::FixedPoint right)
    {
        return left.RawValue > right.RawValue;
    }

    public static bool operator <=(global::FixedPoint left, global::FixedPoint right)
    {
        return left.RawValue <= right.RawValue;
    }

    public static bool operator >=(global::FixedPoint left, global::FixedPoint right)
    {
        return left.RawValue >= right.RawValue;
    }
}
