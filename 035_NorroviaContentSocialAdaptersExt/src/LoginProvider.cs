/*
 * Connects the content system's external login to an OpenID Connect authorization server through
 * OWIN middleware. RegisterProvider builds middleware options once per provider ID and keeps them
 * in a static dictionary, so it must run before Login; without an entry, Login returns without a
 * challenge. Login refreshes those shared options from the current settings and issues the
 * challenge. On failure, the middleware writes a reason cookie and redirects to a static URL that
 * Login stores. GetLoginResult reads that cookie and the external sign-in to fill an
 * ExternalLoginResult, optionally mapping group claims to local groups whose IDs are appended to
 * NewUserGroups.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Web;
using Norrovia.Content.Social.Adapters.ExternalAuthentication;
using Norrovia.Core;
using Norrovia.Extensibility.AddIns;
using Norrovia.Extensibility.Editors;
using Norrovia.Logging;
using Norrovia.Security.UserManagement;
using Norrovia.Security.UserManagement.ExternalAuthentication;
using Norrovia.SystemTools;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Notifications;
using Microsoft.Owin.Security.OpenIdConnect;
using Owin;

namespace Norrovia.Content.Social.Adapters.ExternalAuthentication.Okta
{
    [AddInName("OktaOpenIdConnect"), AddInDescription("Okta login provider."), AddInIgnore(false)]
    public partial class LoginProvider : ExternalAuthentication.LoginProvider, IDropDownOptions
    {
        #region Parameters

        private string authorizationServer = string.Empty;
        /// <summary>
        /// Used both as the middleware Authority and as the base of the discovery metadata address.
        /// </summary>
        [AddInLabel("Authorization server URL"), AddInParameter("AuthorizationServer"), AddInParameterEditor(typeof(TextParameterEditor), "inputClass=std;infoText=https://example.com/oauth2/serverName/")]
        public string AuthorizationServer
        {
            get => authorizationServer;
            set => authorizationServer = value;
        }

        [AddInLabel("Client ID"), AddInParameter("ClientID"), AddInParameterEditor(typeof(TextParameterEditor), "inputClass=std")]
        public string ClientId { get; set; }

        [AddInLabel("Client secret"), AddInParameter("ClientSecret"), AddInParameterEditor(typeof(TextParameterEditor), "inputClass=std")]
        public string ClientSecret { get; set; }

        [AddInLabel("Debug"), AddInParameter("Debug"), AddInParameterEditor(typeof(YesNoParameterEditor), "")]
        public bool Debug { get; set; }

        /// <summary>
        /// Hidden in the editor; the script from RenderAdditionalContent sets it to false for
        /// option A and true for options B and C.
        /// </summary>
        [AddInLabel("CreateLocalAccountWithoutPage"), AddInParameter("CreateLocalAccountWithoutPage"), AddInParameterEditor("Norrovia.Extensibility.Editors.HiddenParameterEditor, Norrovia", "")]
        public override bool CreateLocalAccountWithoutPage { get; set; }

        /// <summary>
        /// Compared case-sensitively against the option keys, so only the exact keys from
        /// GetOptions switch behaviour.
        /// </summary>
        [AddInLabel("Group settings"), AddInParameter("GroupCreationOption"), AddInParameterEditor(typeof(RadioParameterEditor), "SortBy=Key")]
        public string GroupCreationOption { get; set; } = "ACreateAccountWithPage";

        /// <summary>
        /// Each comma-separated entry is sent as an extra scope and also matched against incoming
        /// claim types to pick out group names.
        /// </summary>
        [AddInLabel("Group claim name"), AddInParameter("GroupClaimNames"), AddInParameterEditor(typeof(TextParameterEditor), "inputClass=std;infoText=Use comma to divide scope names, e.g. \"Users,Admins\"")]
        public string GroupClaimNames { get; set; } = "";
        #endregion

        /// <summary>
        /// Keyed by ProviderID and shared by all instances, so a later Login on a fresh instance
        /// reuses and mutates the options object the middleware was registered with.
        /// </summary>
        private static readonly ConcurrentDictionary<int, OpenIdConnectAuthenticationOptions> ProviderOptions = new ConcurrentDictionary<int, OpenIdConnectAuthenticationOptions>();
        private const string RootGroupName = "Okta";
        private const string LoggerIdentifier = "Okta authentication";
        /// <summary>
        /// Holds a real group ID only once rootGroupCreated is true; it is cached per instance.
        /// </summary>
        private int rootGroupId = 0;
        private bool rootGroupCreated = false;
        private const string FailedReasonCookieName = "OktaAuthenticationFailedReason";
        /// <summary>
        /// Static, so it holds the redirect URL of the most recent Login call in the process; the
        /// AuthenticationFailed handler redirects there.
        /// </summary>
        private static string tempRedirectUrl;

        /// <summary>
        /// The letter prefixes on the keys set the order of the radio buttons when the editor sorts
        /// by key; any other dropdown name throws.
        /// </summary>
        public Hashtable GetOptions(string dropdownName)
        {
            if (dropdownName.Equals(nameof(GroupCreationOption), StringComparison.OrdinalIgnoreCase))
            {
                return new Hashtable
                {
                    {"ACreateAccountWithPage", Translate.Translate(@"Create local account with showing the ""Create new user"" page")},
                    {"BAssignAccountToSelectedGroups", Translate.Translate("User will be added to selected groups")},
                    {"CAssignAccountToOktaGroups", Translate.Translate("Use user groups from Okta")}
                };
            }
            throw new ArgumentException($"Unknown dropdown name: '{dropdownName}'");
        }

        public override void RegisterProvider(IAppBuilder app)
        {
            // The name becomes the authentication type, unique per provider ID, and Login passes
            // it to Challenge to reach this middleware.
            OpenIdConnectAuthenticationOptions options = CreateOptions($"{Name}_{ProviderID}");
            // Re-registering the same ProviderID replaces the stored options with the new object.
            ProviderOptions.AddOrUpdate(ProviderID, options, (id, value) => options);
            app.UseOpenIdConnectAuthentication(options);
        }

        public override void Login()
        {
            if (!ProviderOptions.TryGetValue(ProviderID, out var options))
            {
                return;
            }

            // The metadata address, validation parameters and configuration manager are rebuilt
            // only when credentials or authority changed; the authority compares
            // case-insensitively.
            if (!options.ClientId.Equals(ClientId, StringComparison.Ordinal)
                || !options.ClientSecret.Equals(ClientSecret, StringComparison.Ordinal)
                || !options.Authority.Equals(AuthorizationServer, StringComparison.OrdinalIgnoreCase))
            {
                options.ClientId = ClientId;
                options.ClientSecret = ClientSecret;
                options.Authority = AuthorizationServer;
                SetMetadataAddress(options);
                SetTokenValidationParameters(options);
                // Must follow SetMetadataAddress, because the configuration manager captures the
                // metadata address when it is built.
                SetConfigurationManager(options);
            }

            // Only the scheme, "://" and host are kept, so any port and path of the current
            // request are dropped from the redirect URI.
            options.RedirectUri = $"{HttpContext.Current.Request.Url.Scheme}{Uri.SchemeDelimiter}{HttpContext.Current.Request.Url.Host}";
            // Reapplied on every login so changes to the group option or claim names reach the
            // requested scopes without re-registration.
            SetScope(options);

            // Clears a reason left by an earlier attempt; otherwise GetLoginResult would report
            // the new attempt as failed.
            HttpContext.Current.GetOwinContext().Response.Cookies.Delete(FailedReasonCookieName, new CookieOptions { Path = "/" });
            tempRedirectUrl = this.RedirectUrl;
            var authProperties = new AuthenticationProperties
            {
                RedirectUri = this.RedirectUrl
            };
            var ctx = HttpContext.Current.GetOwinContext();
            // The middleware is passive, so nothing is sent to the server until this challenge
            // names its authentication type.
            ctx.Authentication.Challenge(authProperties, options.AuthenticationType);
        }

        public override ExternalLoginResult GetLoginResult()
        {
            ExternalLoginResult loginResult = new ExternalLoginResult();
            // A reason cookie written by the AuthenticationFailed handler takes precedence over
            // any external sign-in below.
            string authenticationFailedReason = HttpContext.Current.GetOwinContext().Request.Cookies[FailedReasonCookieName];
            var externalLoginInfo = HttpContext.Current.GetOwinContext().Authentication.GetExternalLoginInfo();

            if (Debug)
            {
                if (externalLoginInfo != null)
                {
                    LogManager.System.GetLogger("Security", LoggerIdentifier).Debug(ObjectToString.Output(externalLoginInfo));
                    LogManager.System.GetLogger("Security", LoggerIdentifier).Debug(ObjectToString.Output(externalLoginInfo.ExternalIdentity?.Claims));
                }
                else
                {
                    LogManager.System.GetLogger("Security", LoggerIdentifier).Error("External login info object is null. Authentication failed.");
                }
            }

            // Success needs both a sign-in and no failure reason; with no reason and no sign-in,
            // the error falls back to the query string.
            if (externalLoginInfo != null && string.IsNullOrEmpty(authenticationFailedReason))
            {
                loginResult.Success = true;
                loginResult.ProviderID = ProviderID;
                loginResult.DefaultUserName = externalLoginInfo.DefaultUserName;
                loginResult.ProviderKey = externalLoginInfo.Login.ProviderKey;

                // Claims read here can overwrite DefaultUserName and fill Email and Phone after
                // the basic fields are set.
                GetExternalLoginInfo(loginResult);
            }
            else if (!string.IsNullOrEmpty(authenticationFailedReason))
            {
                loginResult.ErrorText = authenticationFailedReason;
            }
            else
            {
                // Uses the "error" query parameter when present, otherwise the whole raw URL, so
                // the result always carries some error text.
                loginResult.ErrorText = Context.Current.Request.QueryString.AllKeys.Contains("error") ? Converter.ToString(Context.Current.Request["error"]) : Context.Current.Request.RawUrl;
            }

            return loginResult;
        }

        public override void RenderAdditionalContent(TextWriter output)
        {
            base.RenderAdditionalContent(output);

            // The script shows group claim names only for option C, the new-user page only for
            // option A and new-user groups for B and C, and keeps the hidden
            // CreateLocalAccountWithoutPage value in step.
            output.WriteLine("<script>");
            output.WriteLine("  var groupClaimNames = document.getElementById('GroupClaimNames').closest('.form-group');");
            output.WriteLine("  var createNewUserPage = document.getElementById('CreateNewUserPage').closest('.form-group');");
            output.WriteLine("  var newUserGroups = document.getElementById('NewUserGroups').closest('.form-group');");
            output.WriteLine("  var options = document.getElementsByName('GroupCreationOption');");
            output.WriteLine("  var createWithoutPage = document.getElementById('CreateLocalAccountWithoutPage');");
            // The listener is attached before a change event is fired on the already checked
            // option, so the form opens in the matching state; the function declaration is
            // hoisted, so it can be used here.
            output.WriteLine("  for (var i = 0; i < options.length; i++) {");
            output.WriteLine("      options[i].addEventListener('change', showHideParameters);");
            output.WriteLine("      if (options[i].checked) {");
            output.WriteLine("          if ('createEvent' in document) {");
            output.WriteLine("              var evt = document.createEvent('HTMLEvents');");
            output.WriteLine("              evt.initEvent('change', false, true);");
            output.WriteLine("              options[i].dispatchEvent(evt);");
            output.WriteLine("          } else {");
            output.WriteLine("              options[i].fireEvent('onchange');");
            output.WriteLine("          }");
            output.WriteLine("      }");
            output.WriteLine("  }");
            output.WriteLine("  function showHideParameters() {");
            output.WriteLine("      if (this.value == 'ACreateAccountWithPage') {");
            output.WriteLine("          groupClaimNames.style.display = 'none';");
            output.WriteLine("          createNewUserPage.style.display = '';");
            output.WriteLine("          newUserGroups.style.display = 'none';");
            output.WriteLine("          createWithoutPage.value = false;");
            output.WriteLine("      } else if (this.value == 'BAssignAccountToSelectedGroups') {");
            output.WriteLine("          groupClaimNames.style.display = 'none';");
            output.WriteLine("          createNewUserPage.style.display = 'none';");
            output.WriteLine("          newUserGroups.style.display = '';");
            output.WriteLine("          createWithoutPage.value = true;");
            output.WriteLine("      } else if (this.value == 'CAssignAccountToOktaGroups') {");
            output.WriteLine("          groupClaimNames.style.display = '';");
            output.WriteLine("          createNewUserPage.style.display = 'none';");
            output.WriteLine("          newUserGroups.style.display = '';");
            output.WriteLine("          createWithoutPage.value = true;");
            output.WriteLine("      }");
            output.WriteLine("  }");
            output.WriteLine("</script>");
        }

        private OpenIdConnectAuthenticationOptions CreateOptions(string optionsName)
        {
            // Passive mode leaves the middleware idle until challenged; signing in as
            // "ExternalCookie" matches the type read back in GetExternalLoginInfo and in the token
            // validation parameters.
            OpenIdConnectAuthenticationOptions options = new OpenIdConnectAuthenticationOptions(optionsName)
            {
                ClientId = ClientId,
                ClientSecret = ClientSecret,
                Authority = AuthorizationServer,
                ResponseType = "code id_token",
                UseTokenLifetime = false,
                AuthenticationMode = AuthenticationMode.Passive,
                SignInAsAuthenticationType = "ExternalCookie",
                Notifications = new OpenIdConnectAuthenticationNotifications
                {
                    AuthenticationFailed = context =>
                    {
                        // ProtocolMessage may be null, and a blank description falls back to a
                        // generic message so the cookie never carries an empty reason.
                        var failedReason = context.ProtocolMessage?.ErrorDescription;

                        if (string.IsNullOrWhiteSpace(failedReason))
                        {
                            failedReason = "An error occurred while processing Okta authentication request";
                        }

                        LogManager.System.GetLogger("Security", LoggerIdentifier).Error(failedReason);
                        context.Response.Cookies.Append(FailedReasonCookieName, failedReason);
                        // Marks the response as handled so the middleware stops its own processing
                        // and the redirect below is what the browser receives.
                        context.HandleResponse();
                        context.Response.Redirect(tempRedirectUrl);
                        return Task.FromResult(true);
                    }
                }
            };

            SetScope(options);
            SetMetadataAddress(options);
            SetTokenValidationParameters(options);
            SetConfigurationManager(options);

            return options;
        }

        private void SetConfigurationManager(OpenIdConnectAuthenticationOptions options)
        {
            // The handler comes from ResolveHttpMessageHandler, and the timeout matches the
            // options' backchannel timeout; responses over 10 MB are rejected by the client.
            var httpClient = new HttpClient(ResolveHttpMessageHandler(options))
            {
                Timeout = options.BackchannelTimeout,
                MaxResponseContentBufferSize = 1024 * 1024 * 10 // 10 MB
            };

            options.ConfigurationManager = new ConfigurationManager<OpenIdConnectConfiguration>(options.MetadataAddress, new OpenIdConnectConfigurationRetriever(), httpClient);
        }

        private void SetTokenValidationParameters(OpenIdConnectAuthenticationOptions options)
        {
            // ValidAudience is taken from the current ClientId, so this must be rerun whenever
            // ClientId changes, as Login does.
            options.TokenValidationParameters = new TokenValidationParameters
            {
                NameClaimType = "name",
                ValidAudience = ClientId,
                AuthenticationType = "ExternalCookie"
            };
        }

        private void SetMetadataAddress(OpenIdConnectAuthenticationOptions options)
        {
            // A null server becomes empty, giving "/.well-known/openid-configuration"; a server
            // ending in "default" becomes "default/.well-known/openid-configuration", and one
            // already ending in "/" gets no second slash.
            options.MetadataAddress = AuthorizationServer ?? string.Empty;

            if (!options.MetadataAddress.EndsWith("/", StringComparison.Ordinal))
            {
                options.MetadataAddress += "/";
            }

            options.MetadataAddress += ".well-known/openid-configuration";
        }

        private void SetScope(OpenIdConnectAuthenticationOptions options)
        {
            // With option C and GroupClaimNames "Users,Admins" the scope becomes "openid email
            // profile phone Users Admins"; spaces around commas are kept as they are.
            string scope = "openid email profile phone";

            if (AssignAccountToOktaGroups() && !string.IsNullOrEmpty(GroupClaimNames))
            {
                scope += $" {GroupClaimNames.Replace(",", " ")}";
            }

            options.Scope = scope;
        }

        private bool AssignAccountToOktaGroups()
        {
            return GroupCreationOption.Equals("CAssignAccountToOktaGroups");
        }

        private bool CreateAccountWithPage()
        {
            return GroupCreationOption.Equals("ACreateAccountWithPage");
        }

        private void GetExternalLoginInfo(ExternalLoginResult loginResult)
        {
            // Reads the identity that the middleware signed in under "ExternalCookie" and blocks
            // on the task's Result.
            var userGroupNamesTask = HttpContext.Current.GetOwinContext().Authentication.GetExternalIdentityAsync("ExternalCookie");

            if (userGroupNamesTask == null)
            {
                return;
            }

            var ctx = userGroupNamesTask.Result;

            if (ctx == null)
            {
                return;
            }

            // Empty entries are removed, so "a,,b" gives "a" and "b", but entries are not trimmed,
            // so " b" will not match a claim type "b".
            string[] groupClaimNames = GroupClaimNames.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            // Groups are appended as ",ID", so starting from an empty string gives ",12,15" after
            // two groups.
            if (NewUserGroups == null)
            {
                NewUserGroups = "";
            }

            foreach (Claim claim in ctx.Claims)
            {
                switch (claim.Type)
                {
                    case "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress":
                        loginResult.Email = claim.Value;
                        break;
                    case "preferred_username":
                        if (string.IsNullOrEmpty(claim.Value))
                        {
                            // An empty value leaves the DefaultUserName from the external sign-in
                            // in place; continue here only moves to the next claim.
                            continue;
                        }
                        loginResult.DefaultUserName = claim.Value;
                        break;
                    case "phone_number":
                        loginResult.Phone = claim.Value;
                        break;
                    default:
                        // A claim counts as a group when option C is set and its type matches a
                        // configured claim name case-insensitively; the value "Everyone" is
                        // skipped, and a group seen twice adds its ID twice.
                        if (AssignAccountToOktaGroups() && groupClaimNames.Any() && groupClaimNames.FirstOrDefault(x => x.Equals(claim.Type, StringComparison.OrdinalIgnoreCase)) != null && !claim.Value.Equals("Everyone", StringComparison.OrdinalIgnoreCase))
                        {
                            AddGroup(claim.Value);
                        }
                        break;
                }
            }
        }

        private Group FindGroupByName(string groupName)
        {
            // Matches names case-sensitively across all groups; when nothing matches, the default
            // entry yields a null group.
            return Group.AllGroups.FirstOrDefault(g => g.Value.Name.Equals(groupName)).Value;
        }

        private Group CreateGroup(string groupName, int? parentGroupId = null)
        {
            Group group = new Group(groupName);
            if (parentGroupId.HasValue)
            {
                group.ParentID = parentGroupId.Value;
            }
            group.Save();

            return group;
        }

        /// <summary>
        /// Runs the lookup once per instance, finding or creating a top-level group named by
        /// RootGroupName and caching its ID.
        /// </summary>
        private void CreateRootGroup()
        {
            if (rootGroupCreated)
            {
                return;
            }

            var rootGroup = FindGroupByName(RootGroupName);
            if (rootGroup == null)
            {
                rootGroup = CreateGroup(RootGroupName);
            }

            rootGroupId = rootGroup.ID;
            rootGroupCreated = true;
        }

        private void AddGroup(string groupName)
        {
            CreateRootGroup();

            // An existing group with this name is reused wherever it sits; only a new group is
            // created under the root group.
            var group = FindGroupByName(groupName);
            if (group == null)
            {
                group = CreateGroup(groupName, rootGroupId);
            }
            NewUserGroups += $",{group.ID}";
        }
    }
}
