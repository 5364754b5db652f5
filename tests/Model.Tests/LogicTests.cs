using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AzureADStandIn;
using OpenAiStandIn;
using Pims;
using Pims.Api;
using Pims.Dal;
using Pims.Dal.Admin;
using Renraro;
using Renraro.Ai.OpenAi.Services;
using Renraro.Api;
using Renraro.Authentication;
using Renraro.Lib.Exceptions;
using Renraro.Logic;
using Renraro.Logic.AiIntegration;
using Renraro.Logic.Authentication;
using Renraro.Logic.CommonLogic;
using Renraro.Logic.NotificationsLogic;
using Renraro.Logic.Permits;
using Renraro.Logic.Settings;
using Renraro.Model;
using Renraro.Model.AuditLog;
using SmtpStandIn;
using Xunit;

namespace Model.Tests
{
    [Collection("database")]
    public class LogicTests
    {
        private static readonly Lazy<string> database = new Lazy<string>(() => TestDatabase.Create("renraro_model_tests").ConnectionString);

        private static UserExtended anna() => new UserExtended { Id = "anna", Name = "Anna", Email = "anna@example.com", DataLanguage = "en" };

        private static TestSession session(params ICFeature[] features)
        {
            var settings = new SettingsCache();
            var cache = new Cache(new CFeatures(features), new CLanguages(new[] { new CLanguage("en", "English", "en-US") }), settings);
            return new TestSession(database.Value, cache, anna());
        }

        [Fact]
        public void MailPreview_RendersTheDefaultTemplateWithSampleValues()
        {
            var template = SupplierPortalMailTemplate.CreateSupplierPortalMailTemplate(null, MailTemplateKind.SupplierPortal_WelcomeMessage, "en", "English", new MailTemplate("", "", true));

            MailTemplatePreview preview = EmailTemplate.CreateMailPreview(template, new CompanySettings("Acme"));

            Assert.Equal("Welcome to the Acme supplier portal", preview.Subject);
            Assert.Contains("Dear Sample User,", preview.Body);
            Assert.Contains("Sample Organization has been invited", preview.Body);
        }

        [Fact]
        public void FeatureDefinition_ValidFeaturePasses_AndBrokenRulesAreRefused()
        {
            var existing = new CFeature { ID = 101, Name = "Color", DataType = DataType.Label };
            var s = session(existing);

            FeatureValidationLogic.ValidateCFeature(FeatureValidationKind.ForCreate, s, new CFeature { Name = "Size", DataType = DataType.Int });

            var inUse = Assert.Throws<PUserException>(() => FeatureValidationLogic.ValidateCFeature(FeatureValidationKind.ForCreate, s, new CFeature { Name = "COLOR", DataType = DataType.Label }));
            Assert.Equal(Renraro.Localization.LOC.TEXT(Renraro.Localization.LOC.ID.FeatureNameExist), inUse.Message);
            Assert.Throws<PUserException>(() => FeatureValidationLogic.ValidateCFeature(FeatureValidationKind.ForCreate, s, new CFeature { Name = "Group", DataType = DataType.Category }));
            Assert.Throws<PUserException>(() => FeatureValidationLogic.ValidateCFeature(FeatureValidationKind.ForCreate, s, new CFeature { Name = "1st", DataType = DataType.Label }));
            Assert.Throws<PUserException>(() => FeatureValidationLogic.ValidateCFeature(FeatureValidationKind.ForUpdate, s, new CFeature { ID = 999, Name = "Missing", DataType = DataType.Label }));
            // Enterprise security needs the license module.
            Assert.Throws<PConfigValidationException>(() => FeatureValidationLogic.ValidateCFeature(FeatureValidationKind.ForCreate, s, new CFeature { Name = "Secret", DataType = DataType.Label, PermitsControl = PermitsControl.Items }));
        }

        [Fact]
        public void FeatureDefinition_ChildFeatureMustInheritTheBaseFeaturesIdentity()
        {
            var baseFeature = new CFeature { ID = 100, Name = "Product", DataType = DataType.Label, LocalizableValues = false, BaseFeatureID = 100 };
            var parent = new CFeature { ID = 150, Name = "Variant", DataType = DataType.Label, SelectValues = true, BaseFeatureID = 100 };
            var s = session(baseFeature, parent);

            FeatureValidationLogic.ValidateCFeature(FeatureValidationKind.ForCreate, s, new CFeature { Name = "Part", DataType = DataType.Label, SelectValues = true, ParentID = 150 });
            Assert.Throws<PUserException>(() => FeatureValidationLogic.ValidateCFeature(FeatureValidationKind.ForCreate, s,
                new CFeature { Name = "Part", DataType = DataType.Label, SelectValues = true, ParentID = 150, LocalizableValues = true }));
        }

        [Fact]
        public void FeatureConfiguration_ChoicesAreEditableOnlyWhereTheyApply()
        {
            var feature = new CFeature { ID = 120, Name = "Color", DataType = DataType.Label };
            var root = new TestConfig { ID = 1, ParentID = 0, NodeType = CConfigNodeType.Feature, RefFeature = feature };
            var child = new TestConfig { ID = 2, ParentID = 1, NodeType = CConfigNodeType.Feature, RefFeature = feature };

            Assert.False(FeatureConfigurationLogic.CanToggle(ConfigChoice.HideableOnly, root));
            Assert.True(FeatureConfigurationLogic.CanToggle(ConfigChoice.HideableOnly, child));
            Assert.True(FeatureConfigurationLogic.CanToggle(ConfigChoice.SetReadOnlyInApiSelectionOnly, child));
            Assert.False(FeatureConfigurationLogic.CanToggle(ConfigChoice.None, child)); // access choices are always on
        }

        private class TestConfig : ICConfig
        {
            public int ID { get; set; }
            public int ParentID { get; set; }
            public CConfigNodeType NodeType { get; set; }
            public ICFeature RefFeature { get; set; }
            public ConfigChoice Choices { get; set; }
        }

        [Fact]
        public void UserPermits_AddsEachUserOnceForTheInfoGroup_AndSaves()
        {
            var s = session();
            var legacy = new TestLegacyUsers();
            s.DAL.LegacyUsers = legacy;
            Guid infoGroup = Guid.NewGuid();

            var permits = new UserPermits_InfogroupBL(infoGroup, s);
            permits.Add("bob");
            permits.Add("bob");
            permits.Save();

            var row = Assert.Single(legacy.Updates.Single().Rows.Cast<Pims.Dal.Admin.UserPermitsDS.UserPermitsRow>());
            Assert.Equal(("bob", infoGroup, (byte)PermitType.InfoGroup, (byte)(PermitTypes.Admin | PermitTypes.Enabled)), (row.UserID, row.PermitID, row.PermitType, row.Permissions));
            Assert.Contains("CanEditFeatureValuesAllways", permits.GetVisibleFieldNamesFor(row));
        }

        [Fact]
        public void UserPermits_ItemInheritingAnotherItemsPermits_KeepsItsPermitIdWhenSavedUnchanged()
        {
            var s = session();
            var legacy = new TestLegacyUsers();
            s.DAL.LegacyUsers = legacy;
            var productFeature = new Feature(new CFeature { ID = 100, Name = "Product", DataType = DataType.Label }, new List<string>());
            var item = new PRow(7, productFeature, new ValueSingle(productFeature) { Default = "7" }) { PermitID = 5 };

            var permits = new UserPermits_ItemAndRelatedBL(item, s);
            permits.Save();

            Assert.True(permits.HasOverriddenSecurity);
            Assert.Single(legacy.Updates);
            Assert.Equal(5, item.PermitID);
        }

        [Fact]
        public void TokenLogin_WithMfa_MailsACode_ThatIsExchangedForAToken()
        {
            using var smtp = new SmtpStandInServer();
            var s = session();
            ((SettingsCache)s.Cache.Settings).Set(new ClientApiSecret("a-test-secret-of-at-least-32-bytes!!"));
            Guid smtpId = Guid.NewGuid();
            ((Cache)s.Cache).RemoteConnections = new CRemoteConnections(new[] { new Pims.CRemoteConnection { ID = smtpId, Name = "smtp", ConnectionInfo = $"Host=127.0.0.1;Port={smtp.Port};From=renraro@example.com" } });
            s.Settings.ADIntegration.MultiFactorAuthentication = new MultiFactorAuthenticationSettings { UseMultiFactorAuthenticationRenraroClient = true, SmtpConnectionId = smtpId };
            var helper = new TokenHelper(s, "renraro", "api");

            RenraroJwtToken mfaToken = helper.CreateTokenWithMfa(s.CommonUserInfo, "en", "api");

            Assert.True(mfaToken.IsMfaToken);
            var mail = Assert.Single(smtp.Mails);
            Assert.Equal("anna@example.com", mail.To.Single());
            int code = int.Parse(Regex.Match(mail.Data, @"\((\d{6})\)").Groups[1].Value);
            var identity = new MultiFactorAuthenticationClaimsIdentity(new JwtSecurityTokenHandler().ReadJwtToken(mfaToken.Token).Claims);
            Assert.Throws<MultiFactorAuthenticationsNotValidException>(() => helper.ExchangeMfaToken(identity, s.CommonUserInfo, code == 999999 ? 100000 : code + 1, "api"));

            RenraroJwtToken token = helper.ExchangeMfaToken(identity, s.CommonUserInfo, code, "api");

            Assert.False(token.IsMfaToken);
            var jwt = new JwtSecurityTokenHandler().ReadJwtToken(token.Token);
            Assert.Equal(("renraro", "anna"), (jwt.Issuer, jwt.Claims.First(c => c.Type == RenraroClaimTypes.UserId).Value));
        }

        [Fact]
        public void Mentions_AreStoredForMentionedUsersAndGroupMembers_OnlyOnce()
        {
            var s = session();
            var groups = new TestUserGroups();
            groups.Groups["Editors"] = new UserGroupExtended(new UserGroup("Editors"), new List<User> { new UserExtended { Id = "bob" }, new UserExtended { Id = "anna" } }, null);
            s.DAL.UserGroups = groups;
            var comment = new NotificationComment
            {
                CommentType = NotificationCommentType.Internal, BaseFeatureId = 100, ItemId = 7, Language = "en",
                CommentText = "<p><span data-mention-id=\"anna\">@Anna</span> <span data-mention-group-id=\"Editors\">@Editors</span> <span data-mention-id=\"ServiceAccount\">@Service</span></p>"
            };

            NotificationComment created = NotificationMentionsLogic.CreateItemNotificationComment(s, comment);
            created.CommentText += "<span data-mention-id=\"carl\">@Carl</span>";
            NotificationMentionsLogic.UpdateItemNotificationComment(s, created);

            var mentions = s.DAL.NotificationMentionsDb.GetAllMentionsForComment(created.Id.Value).Select(m => m.UserId);
            Assert.Equal(new[] { "anna", "bob", "carl" }, mentions);
        }

        [Fact]
        public async Task AiValueGeneration_ResolvesTheFormulaFromTheItem_AndReturnsTheGeneratedValue()
        {
            using var openAi = new OpenAiStandInServer();
            var product = new CFeature { ID = 100, Name = "Product", DataType = DataType.Label };
            var name = new CFeature { ID = 201, Name = "Name", DataType = DataType.STRING };
            var slogan = new CFeature { ID = 202, Name = "Slogan", DataType = DataType.STRING };
            var s = session(product, name, slogan);
            var table = new TestTable();
            var productFeature = new Feature(product, new List<string>());
            var row = new PRow(7, productFeature, new ValueSingle(productFeature) { Default = "7" });
            row[new Feature(name, new List<string>())] = new ValueSingle(new Feature(name, new List<string>())) { Default = "Chair" };
            table.Rows.Add(row);
            s.DAL.Table = table;
            var service = new OpenAiService(new OpenAiSettings(openAi.BaseUrl, "gpt-4o", "key"));

            var result = await AiValueGenerationLogic.ValueGeneration(s, service, new AiIntegrationValueGeneration(202, 7, "Write a slogan for [Name]", "en"));

            Assert.Equal("Write a slogan for Chair", result.ResolvedPrompt);
            Assert.Equal("Write a slogan for Chair", result.Value);
            await Assert.ThrowsAsync<AiIntegrationValidateOnlyStringException>(() => AiValueGenerationLogic.ValueGeneration(s, service, new AiIntegrationValueGeneration(100, 7, "x", "en")));
        }

        [Fact]
        public async Task ActiveDirectorySync_DeactivatesUsersMissingFromTheDirectoryOrItsGroup()
        {
            using var directory = new AzureADStandInServer("tenant1", "client1", "secret1");
            Environment.SetEnvironmentVariable("RENRARO_AZURE_LOGIN_URL", directory.LoginUrl);
            Environment.SetEnvironmentVariable("RENRARO_GRAPH_URL", directory.GraphUrl);
            var a = directory.AddUser("a@example.com");
            directory.AddUser("b@example.com");
            directory.AddGroup("renraro_ad", a);
            var s = session();
            var users = new TestUsers();
            users.ActiveAdUsers.AddRange(new[] { ("ua", "a@example.com"), ("ub", "b@example.com"), ("uc", "c@example.com") });
            s.DAL.Users = users;
            s.DAL.LegacyUsers = new TestLegacyUsers { Users = users };
            var settings = new ADIntegrationSettings { AzureAD = new AzureADSettings { Active = true, SimpleIntegration = true, ClientID = "client1", TenantID = "tenant1", ClientSecret = "secret1", GroupPrefix = "renraro_" } };

            await new ActiveDirectoryService(s).UpdateInactiveUsersAsync("admin", AuditSource.System, "test", settings);

            // c is missing from the directory, b and c are in no group; c matches both rules.
            Assert.Equal(new[] { ("uc", false, "admin"), ("ub", false, "admin"), ("uc", false, "admin") }, users.SetActiveCalls);

            settings.AzureAD.ClientSecret = "wrong";
            await Assert.ThrowsAsync<InvalidConfigurationException>(() => new ActiveDirectoryService(s).UpdateInactiveUsersAsync("admin", AuditSource.System, "test", settings));
        }

        [Fact]
        public void AdSignIn_NewUserGetsAFreeSeatOfTheLicence_AndIsRefusedWhenEveryOneIsTaken()
        {
            using var directory = new AzureADStandInServer("tenant1", "client1", "secret1");
            Environment.SetEnvironmentVariable("RENRARO_AZURE_LOGIN_URL", directory.LoginUrl);
            Environment.SetEnvironmentVariable("RENRARO_GRAPH_URL", directory.GraphUrl);
            directory.AddGroup("renraro_ad", directory.AddUser("new@example.com"));
            string token = AzureADStandInServer.IssueUserToken("new@example.com");

            // Two users are active, one of them an editor: the other is a reader.
            TestUsers createUser(TestLicense license)
            {
                var cache = new Cache(new CFeatures(Array.Empty<ICFeature>()), new CLanguages(new[] { new CLanguage("en", "English", "en-US") }), new SettingsCache());
                var s = new TestSession(database.Value, cache, anna(), license);
                s.Settings.ADIntegration = new ADIntegrationSettings { AzureAD = new AzureADSettings { Active = true, SimpleIntegration = true, ClientID = "client1", TenantID = "tenant1", ClientSecret = "secret1", GroupPrefix = "renraro_" } };
                var users = new TestUsers { ActiveUsersCount = 2, ActiveEditorsCount = 1 };
                s.DAL.Users = users;
                var service = new ActiveDirectoryService(s);
                service.GetGroupsAndCreateUser(service.CreateAuthenticateApp(s, token), s.Settings.ADIntegration, token, AuditSource.System, "test");
                return users;
            }

            Assert.Throws<PLicensedUserLimitReachedException>(() => createUser(new TestLicense { UnlimitedEditors = false, NumberOfRenraroEditors = 1, UnlimitedReaders = false, NumberOfRenraroReaders = 1 }));

            // With the editor seats taken, the new user reads its language.
            var created = createUser(new TestLicense { UnlimitedEditors = false, NumberOfRenraroEditors = 1, UnlimitedReaders = false, NumberOfRenraroReaders = 2 }).InsertedAdUsers.Single();
            Assert.Equal("new@example.com", created.email);
            Assert.Empty(created.languageEditors);
            Assert.Single(created.languageReaders);

            Assert.Single(createUser(new TestLicense { UnlimitedEditors = false, UnlimitedReaders = true }).InsertedAdUsers);
        }
    }
}
