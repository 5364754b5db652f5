namespace Renraro.Model
{

	public enum IgnoreValidation { No, Yes }

	public enum ImageDisplayFileNames { ShowFileNames, DoNotShowFileNames }

	public enum ImageDisplaySize { Icon, SmallImage, LargeImage }

    /// <summary>
    /// none is 0 and so it is the default value. The other names list the order of the date parts.
    /// </summary>
    public enum ImportDateFormat { none, ddMMyy, ddMMyyyy, MMddyy, MMddyyyy, yyddMM, yyMMdd, yyyyddMM, yyyyMMdd, yyyyMMddHHmmss, IsoUtcSpace }

    public enum ImportErrorType { Error, Warning }

    public enum ImportOption { KeepExistingValuesWhenMissingInImport, DeleteExistingValuesWhenMissingInImport }

    public enum ImportValidationStatus { Stopped, Failed, Succeeded }

    /// <summary>
    /// Backed by a byte. Main is 0, View is 1 and TopView is 2.
    /// </summary>
    public enum InformationGroupType : byte { Main, View, TopView, System }

    /// <summary>
    /// Values are spaced by 10, so a new state can go between two existing ones without
    /// renumbering. Succes is spelled as it stands.
    /// </summary>
    public enum JobStatus { None = 0, Created = 10, Pending = 20, Running = 30, Failed = 40, Warning = 50, Succes = 60, Waiting = Pending, Succeed = Succes }

    public enum LineHeight { SingleLine, Small, Large, FitContent }

    /// <summary> Base kinds for mail templates </summary>
    public enum MailTemplateKind
    {
        /// <summary>Handles the creation of a user, that accesses the system only through the portal. Owner of the items using the configuration.</summary>
        SupplierPortal_WelcomeMessage,
        /// <summary>Handles when a supplier requests a change of their password themselves</summary>
        SupplierPortal_ResetPassword,
        /// <summary>Handles notifications when a comment contains <@USERMENTION>, and receipt of this is configured on the user.</summary>
        Notification_NewMention,

        /// <summary>
        /// Has no explicit value, so it takes the next ordinal, which is 3. Moving it would change
        /// its number.
        /// </summary>
        SupplierPortal_MultiFactorAuthentication,
        AcceptedMail,
        Supplier,
        Collaborator
    }

    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no named member.
    /// </summary>
    public enum NotificationCommentType : byte
    {
        Internal = 1,
        SupplierToRenraro = 2,
        RenraroToSupplier = 3
    }

    /// <summary>
    /// Implicit ordinals from 0. Unprocessed is the default value.
    /// </summary>
    public enum NotificationMentionEmailStatus
    {
        /// <summary>Has yet to be processed. 1. mail will be acted on</summary>
        Unprocessed,
        /// <summary>Mail has been sent. Can be used to detected serial errors</summary>
        Sent,
        /// <summary>The user has opted out not to receive emails</summary>
        NotSetToReceiveEmails,
        /// <summary>If there is an error when sending, the reason is added to the notification, set to this status, also used for to high failure count</summary>
        Error,
        /// <summary>Notification has no userId associated with it. Support for email notification retirement</summary>
        UserDoesNotExist,
        DisabledInUserSettings = NotSetToReceiveEmails,
        Failed = Error,
        NoUser = UserDoesNotExist
    }

    /// <summary> Read status when fetching mentions </summary>
    [System.Flags]
    public enum NotificationMentionReadStatus
    {
        /// <summary>Seen</summary>
        Read = 1,
        /// <summary>Not seen</summary>
        Unread = 2,
        /// <summary>All seen and not seen</summary>
        All = 3,
    }


    /// <summary>
    /// Implicit ordinals. Inserting a member anywhere except at the end shifts the number of every
    /// member after it.
    /// </summary>
    public enum Operator
    {
        Equal,
        NotEqual,
        Execute,
        Like,
        NotLike,
        Match,                  // Denotes "LIKE pattern" using exact filterExpression starting with some "*"
        NotMatch,               // Denotes "NOT LIKE pattern" using exact filterExpression starting with some "*"
        Between,
        GreaterThan,
        /// <summary>
        /// Name spelled GreaterThanoOrEqual as it stands. Renaming it changes how it is written out
        /// by name.
        /// </summary>
        GreaterThanoOrEqual,
        LessThan,
        LessThanOrEqual,
        In,                     // Denotes that the value of the column is among a list
        NotIn,                  // Denotes that the value of the column is not among a list
        InHierarchyOf,          // Denotes that the value of the column is among a value and its sub-values
        Has,                    // Denotes that the (multi) hierarchy value of the column has all values of a list
        NotHas,                 // Denotes that the (multi) hierarchy value of the column hasn't all values of a list
        DoNothing,              // Attempt to no be neither included nor excluded by short circuit
        IsInvalid               // Semantically incorrect step, such as renaming a field and searching it
    }

    /// <summary>
    /// Defines what initial value the supplier users organization has.
    /// Since FiltersApiService supports generic comparison of primitive types, one entity type can
    /// be used either for suppliers or for any other organization in future.
    /// Also during onboarding status can be changed:
    /// AdministratorAddedSupplier ("Supplier.IsActive=false")
    /// AdministratorActivatedSupplier ("Supplier.IsActive=true")
    /// SupplierSubmittedForm ("Form.Submitted=true")
    /// 
    /// OrganizationUserStatus is only used when "OrganizationUser.IsActive" is set to true, creating this flow:
    /// "New organization user is created" -> "Create WelcomeMessage" -> "Set status to WelcomeMailPending" -> "Send mail"
    /// -> "Set status WelcomeMailSent" -> "Add internal note" -> "User activates account" -> "set status to Activated"
    /// </summary>
	public enum OrganizationUserStatus
    {
		/// <summary>
		/// The values leave gaps, such as 35 and 37 between 30 and 40, so new steps can be placed
		/// in between.
		/// </summary>
		Created                  = 10,
        WelcomeMailPending       = 20,
        WelcomeMailSent          = 30,
        ResetPasswordMailPending = 35,
        ResetPasswordMailSent    = 37,
        Activated                = 40,
        ActivationFailed         = 50,
        EmailSuccessed_Initial   = WelcomeMailSent,
        EmailSuccessed_Accepted  = 60,
        EmailFailed              = 70,
    }

    /// <summary>
    /// Serializable with implicit ordinals. None is 0.
    /// </summary>
    [System.Serializable]
    public enum OutputBinaries { None, PathsOnly, AsUrls, AsSeparateFiles, InOutputFile }

    public enum OutputType { Excel, Xml }

    [System.Serializable]
    public enum OutputXmlSchema { None, InXml, AsSeparateFile }

    /// <summary>
    /// Bit flags. FullAccess is 1023, which is 1+2+4+…+512, the union of all ten permits.
    /// </summary>
    [System.Flags, Newtonsoft.Json.JsonConverter(typeof(Renraro.Json.IntEnumConverter<Permits>))]
    public enum Permits : uint
    {
        None = 0,
        CanRead = 1,
        CanEdit = 2,
        CanMove = 4,
        CanCreate = 8,
        CanDelete = 16,
        CanReadFeatureValues = 32,
        CanEditFeatureValues = 64,
        //NOTE: CanEditFeatureValuesAlways overrides the restriction of editing readonly bit also for structure featureIds (Types), but not lock permit
        CanEditFeatureValuesAlways = 128,
        CanSelectValue = 256,
        CanDeSelectValue = 512,
        CanChangeTypeVariant = 1024,
        Read = CanRead | CanReadFeatureValues,
        /// <summary>
        /// Any new permit bit of 1024 or more is not included in FullAccess unless this value is
        /// raised.
        /// </summary>
        FullAccess = 1023,
        DefaultForNewRow = FullAccess
    }

    /// <summary>
    /// Scene is 0 and SRDFeature is 1.
    /// </summary>
    public enum PointerKind { Scene, SRDFeature }

    /// <summary> Joins users to roles </summary>
    [System.Flags]
    public enum PortalRole : long
    {
        // Currently can't remove access to the portals through the client, this is hardcoded into the client

        // FAQ. Why isn't CreateNewItem included here?
        // SupplierPortal create is no more granular than the create right the access right should solve this.
        // no more granular than the base rights on base features

        None = 0,

        /// <summary>Allows to change the viewed asset in asset portal</summary>
        CanEditDataInGrid = (1 << 0),

        /// <summary>Is required in asset task portal to import task</summary>
        CanImportData = (1 << 1),

        /// <summary>Is required to export in the asset portal</summary>
        CanExportData = (1 << 2),

        /// <summary>Is required everywhere in super portal</summary>
        CanCreateNewUsers = (1 << 3),

        /// <summary>Are users that can use the product as product needs testers</summary>
        JustATester = (1 << 4)
    }

    /// <summary>Provides a group for users to state what portals they can access</summary>
    public enum PortalRoleGroup { SupplierPortal, AssetPortal }

    /// <summary>
    /// Backed by a byte. Values are explicit, so they stay fixed if members are reordered.
    /// </summary>
    public enum RemoteOrigin : byte
    {
        /// <summary>Unknown remote origin. Should never happen, but should support existing functionality.</summary>
        Unknown = 0,

        /// <summary>Provide schema from the database.</summary>
        Database = 1,

        /// <summary>Provide schema from a web service.</summary>
        WebService = 2,

        /// <summary>Provide schema from an OData endpoint.</summary>
        OData = 3,

        /// <summary>Provide schema from an SMTP.</summary>
        SMTP = 4,

        /// <summary>Provide schema from an FTP.</summary>
        Ftp = 5,

        /// <summary>The value is a constant, given in 'Connection String' as 'value'.</summary>
        Constant = 6,

        /// <summary>Some job that imports binaries can handle Uris, will not be available as a RemoteInfo in formula feature.</summary>
        Url = 7,
        /// <summary>The client API's name for <see cref="SMTP"/>.</summary>
        Smtp = SMTP,
        /// <summary>The client API stores the SMTP connections it creates under this name: they are SMTP connections.</summary>
        Local = SMTP
    }


    /// <summary>
    /// Flags. For example, KeepAspectRatio | AllowUpsizing is 3.
    /// </summary>
    [System.Flags]
    public enum ResizeOptions
    {
        None            = 0,
        KeepAspectRatio = 1 << 0,
        AllowUpsizing   = 1 << 1,
        KeepAspectRatioIgnoreDestination = 1 << 2,
        Portrait = 1 << 3,
    }


    /// <summary>
    /// Implicit ordinals starting at 0. New roles should go at the end so that existing members
    /// keep their numbers.
    /// </summary>
    public enum Role
    {
        CanManageAiIntegration,
        CanRetriveAuditLogs,
        CanManageContentStoreItemConfigurations,
        CanManageContentStoreCustomPages,
        CanManageContentStoreUsersAndOrganizations,
        CanExecuteReports,
        CanDesignReports,
        CanExportViaReports,
        CanExportDataFromGrid,
        CanImportData,
        CanImportDataWithoutValidation,
        CanImportActions,
        CanExportActions,
        CanEditSchedules,
        CanAccessLog,
        CanAccessRecycleBin,
        CanAccessAPITool,
        CanManageActions,
        CanExecuteActions,
        CanAccessFeatureData,  //[featureData part]
        CanManageFilteredValues,
        CanAccessSupplierPortalAndAcceptRejectSupplierItems, //[apply/test/access part]
        CanAcceptRejectSupplierData, //[accept reject SupplierItems Part]
        CanManageSupplierSettings,
        CanManageOrganizationsAndOrganizationUsers,
        CanManageConfigurationsExposedForSuppliers,
        CanManageSupplierWidgetsAndDashboards
    }  //Role



    /// <summary> LeftHandSide refers to the old scene, RightHandSide the new scene </summary>
    /// <remarks> This is used by FeatureConfigurator to refer to the AddSelectableValues/RemoveSelectableValues actions, see <see cref="Action_AddSelectableValuesOfConfigurator"/> and <see cref="Action_RemoveSelectableValuesOfConfigurator"/> </remarks>
    public enum SceneSide { LeftHandSide, RightHandSide }

    /// <summary>
    /// Check is 0 and is the default value.
    /// </summary>
    public enum SearchStyleEnum { Check, Combo, Field, Radio, Tree }
    /// <summary> Tells how the user may specify an expression </summary>
    public enum SearchType { Search, MinMax, Select, SelectMulti, Hidden }

    /// <summary>
    /// Backed by a byte with implicit values. Categorizer is 0.
    /// </summary>
    public enum SectionElementType : byte
    {
        /// <summary>
        /// Marking the element as a Categorizer is telling it holds a Feature with <see cref="Permits.CanReadFeatureValues"/>.
        /// The application determining which element type to use, is Renraro.Client.
        /// </summary>
        Categorizer,
        Search,
        Feature,
        Filter
    }


    /// <summary>
    /// Backed by a byte. jpg and jpeg have separate values, 3 and 4.
    /// </summary>
    public enum SectionIconType : byte
    {
        none = 0,
        png = 1,
        svg = 2,
        jpg = 3,
        jpeg = 4
    }

    /// <summary>
    /// None is 0 and is the default value.
    /// </summary>
    public enum SelectableFeatureValidationOption { None, Selected, All }

    /// <summary>
    /// Numbering starts at 1, so 0 matches no setting type.
    /// </summary>
    public enum SettingType { ClientApiSecret = 1, ContentStoreCredentials = 2, AiIntegrations = 3, Company = 4, Translation = 5, Notification = 6, PasswordRequirements = 7 }

    public enum ShowWhichAlerts { ShowAll, OnlyShowStartAndCompleted, NeverShowAny }


    /// <summary>
    /// Represents a simple type validation rule type.
    /// </summary>
    public enum SimpleTypeValidationRuleType
    {
        /// <summary>
        /// Indicates that the rule type is unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Indicates that the rule type is a number.
        /// </summary>
        Number = 1,

        /// <summary>
        /// Indicates that the rule type is a regular expression value.
        /// </summary>
        RegExValue = 2,

        /// <summary>
        /// Indicates that the rule type is a number base value.
        /// </summary>
        NumberBaseValue = 3,

        /// <summary>
        /// Indicates that the rule type is a regular expression base value.
        /// </summary>
        RegExBaseValue = 4
    }


    /// <summary>
    /// Flags. For example, CanCreateNewProducts | AutoAcceptUpdatedValues is 5.
    /// </summary>
    [System.Flags, Newtonsoft.Json.JsonConverter(typeof(Renraro.Json.IntEnumConverter<SupplierOptions>))]
    public enum SupplierOptions
    {
        None                  = 0,          // Currently Applies to new and upated items in supplier portal

        /// <summary>Supplier can create new products, they are by default not active.</summary>
        CanCreateNewProducts = 1,

        /// <summary>AutoAccept only applied when new item is created. Else CanAccept</summary>
        AutoAcceptSubmittedItems = 2,

        /// <summary>Auto Accepts all update states values</summary>
        AutoAcceptUpdatedValues = 4,
    }


    /// <summary>How an item changes value</summary>
    [System.Flags]
    public enum UpdateKind
    {
        /// <summary>Changes item state values</summary>
        Standard = 1,

        /// <summary>Changes status</summary>
        Status = 2,

        /// <summary>Changes the password</summary>
        Password = 4,

        /// <summary>
        /// 1 | 2 | 4 gives 7.
        /// </summary>
        All = Standard | Status | Password,
        Save = Standard | Status
    }

    public enum UserAccessType
    {
        /// <summary>
        /// Only the first member has an explicit value. The others follow as ClientUser 1,
        /// ServiceUser 2 and OrgUser 3.
        /// </summary>
        ClientAndServiceUser = 0,
        ClientUser,
        ServiceUser,        // *not* allowed to use the client
        OrgUser,            // *not* allowed to use the client
        // Access kinds named by session creators:
        Standard = ClientAndServiceUser,
        Default = ClientAndServiceUser,
        API = ServiceUser,
        Read = ClientUser,
    }

    /// <summary>
    /// Names are kept as written. ddMMyyyy is 0.
    /// </summary>
    public enum UserDateFormat { ddMMyyyy, DDMMYYY, MMDDYYYY, YYYYMMDD }

    public enum UserDefaultSection { Items, Channels, Dashboards, Actions, FeatureData, Features, Administration }

    /// <summary> Tells whether validation is invoked prior to insertion or before updating </summary>
    public enum ValidateKind { Insert, Update }

    /// <summary>
    /// None is 0, so an unset operator is None.
    /// </summary>
    public enum ValidationOperator
    {
        None,
        LessThan,
        LessThanOrEqual,
        GreaterThan,
        GreaterThanOrEqual,
        Equal,
        NotEqual
    }  //ValidationOperator

    /// <summary>
    /// Implicit ordinals. None is 0.
    /// </summary>
    public enum WidgetColumnType
    {
        None,
        Id,
        Title,
        Subtitle,
        WidgetType,
        Order,
        Dataset,
        ShowOnWeb,
        BaseFeature,
        CreatedBy,
        CreatedDate,
        ModifiedBy,
        ModifiedDate,
        LastUpdated,
        RefreshMode,
        UsedOnDashboards
    }  //WidgetColumnType

}
