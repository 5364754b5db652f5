/*
 * Provides administrator-only endpoints that manage SMTP server connections and choose which one
 * multi-factor authentication, the supplier portal and notifications use. The connections are
 * remote-connection records of SMTP origin. They are read through RemoteConnectionsDb and written
 * through the session DAL, and each returned record passes through
 * ApiSmtpSettings.TryParseApiModel. Each of the three consumers keeps only a connection id in its
 * own store: the metadata settings XML, the supplier-portal record or the NotificationSettings
 * object. Their GET endpoints resolve that id back to a full connection, or return a null body
 * when no id is set.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using NSwag.Annotations;
using Renraro.ClientAPI.Models.Settings;
using Pims.Dal;
using Pims.Dal.Admin;
using Pims.Web.Authentication;

namespace Renraro.ClientAPI.Controllers
{
    public class SmtpSettingsController : BaseController
    {
        [HttpGet]
        [Route("settings/smtp")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(List<ApiSmtpSettings>))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
        public HttpResponseMessage GetSmtpSettings()
        {
            // Only connections stored with the Smtp origin are loaded, so other kinds of remote
            // connection never reach this list.
            var smtpSettings = new RemoteConnectionsDb(this.GetConnectionString())
                .GetAllRemoteConnections(Model.RemoteOrigin.Smtp);

            List<ApiSmtpSettings> results = new List<ApiSmtpSettings>();
            // Records that TryParseApiModel rejects are skipped, so the list may hold fewer
            // entries than the store. An empty list is returned when none of them parse.
            foreach (var smtp in smtpSettings)
            {
                if (ApiSmtpSettings.TryParseApiModel(smtp, out ApiSmtpSettings apiSmtp))
                {
                    results.Add(apiSmtp);
                }
            }

            return this.Request.CreateResponse(HttpStatusCode.OK, results);
        }

        [HttpGet]
        [Route("settings/smtp/{id}")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiSmtpSettings))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
        public HttpResponseMessage GetSmtpSetting([FromUri] Guid id)
        {
            var smtpSetting = new RemoteConnectionsDb(this.GetConnectionString())
                .RemoteConnection(id);

            ApiSmtpSettings.TryParseApiModel(smtpSetting, out ApiSmtpSettings apiSmtp);

            return this.Request.CreateResponse(HttpStatusCode.OK, apiSmtp);
        }

        [HttpPost]
        [Route("settings/smtp")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiSmtpSettings))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
        public HttpResponseMessage CreateSmtpSetting(ApiSmtpSettings apiSmtp)
        {
            // The session info supplies both the context that ToCreateModel builds the record with
            // and the DAL that inserts it.
            var ses = this.CreateSesInfo();

            var created = apiSmtp.ToCreateModel(ses);

            ses.DAL.RemoteConnections.Insert(created);

            // The response is mapped from the in-memory record that was just inserted, not re-read
            // from the database.
            ApiSmtpSettings.TryParseApiModel(created, out ApiSmtpSettings apiSmtpSettings);

            return this.Request.CreateResponse(HttpStatusCode.OK, apiSmtpSettings);
        }

        [HttpPut]
        [Route("settings/smtp")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiSmtpSettings))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
        public HttpResponseMessage UpdateSmtpSetting(ApiSmtpSettings apiSmtp)
        {
            var ses = this.CreateSesInfo();

            var updated = apiSmtp.ToUpdateModel(ses);

            // As with create, the response is mapped from the object handed to Update rather than
            // from a fresh read.
            ses.DAL.RemoteConnections.Update(updated);

            ApiSmtpSettings.TryParseApiModel(updated, out ApiSmtpSettings apiSmtpSettings);

            return this.Request.CreateResponse(HttpStatusCode.OK, apiSmtpSettings);
        }

        [HttpDelete]
        [Route("settings/smtp/{id}")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(void))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
        public HttpResponseMessage DeleteSmtpSetting(Guid id)
        {
            var remoteConnectionsDb = new RemoteConnectionsDb(this.GetConnectionString());

            // The record is removed by its route id through RemoteConnectionsDb, and the response
            // carries no body.
            remoteConnectionsDb.Delete(id);

            return this.Request.CreateResponse(HttpStatusCode.OK);
        }

        [HttpGet]
        [Route("settings/smtp/multi-factor-authentication")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiSmtpSettings))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
        public HttpResponseMessage GetSmtpSettingsForMultiFactorAuthentication()
        {
            Settings settings;
            // These settings are stored as XML in the metadata store. The MetadataDb is disposed
            // once they are parsed, before the connection lookup below opens its own access.
            using (var metaDataDb = new MetadataDb(this.GetConnectionString()))
            {
                settings = new Settings(metaDataDb.GetMetadata().Settings);
            }

            ApiSmtpSettings apiSmtpSettings = null;

            // The null-conditional chain treats a missing AD integration section, a missing MFA
            // section and an unset id the same way: all three leave the response body null.
            if (settings.ADIntegration?.MultiFactorAuthentication?.SmtpConnectionId.HasValue == true)
            {
                ApiSmtpSettings.TryParseApiModel(new RemoteConnectionsDb(this.GetConnectionString())
                    .RemoteConnection(settings.ADIntegration.MultiFactorAuthentication.SmtpConnectionId.Value), out apiSmtpSettings);
            }

            return this.Request.CreateResponse(HttpStatusCode.OK, apiSmtpSettings);
        }

        [HttpPut]
        [Route("settings/smtp/multi-factor-authentication")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(void))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
        public HttpResponseMessage SetSmtpSettingsForMultiFactorAuthentication(ApiSmtpServer server)
        {
            // The whole settings document is read, changed and written back inside one MetadataDb
            // scope, so every other setting in it is rewritten with its current value.
            using (var metaDataDb = new MetadataDb(this.GetConnectionString()))
            {
                var settings = new Settings(metaDataDb.GetMetadata().Settings);
                // The MFA section is created on first use so that the connection id has somewhere
                // to be stored.
                if (settings.ADIntegration.MultiFactorAuthentication == null)
                {
                    settings.ADIntegration.MultiFactorAuthentication = new MultiFactorAuthenticationSettings();
                }

                settings.ADIntegration.MultiFactorAuthentication.SmtpConnectionId = server.Id;

                // The settings are serialized back to an XML string, the same form GetMetadata
                // returned them in.
                metaDataDb.UpdateSettings(settings.GetAsXDocument().ToString());
            }

            return this.Request.CreateResponse(HttpStatusCode.OK);
        }

        [HttpGet]
        [Route("settings/smtp/supplier-portal")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiSmtpSettings))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
        public HttpResponseMessage GetSmtpSettingsForSupplierPortal()
        {
            var ses = this.CreateSesInfo();

            // GetOrCreate receives the session's cached feature set and yields the supplier-portal
            // record whose SmtpServerId is checked below.
            var supplierPortal = new SupplierPortalDb(this.GetConnectionString())
                .GetOrCreate(ses.Cache.Features);

            ApiSmtpSettings apiSmtpSettings = null;

            if (supplierPortal.SmtpServerId.HasValue)
            {
                ApiSmtpSettings.TryParseApiModel(new RemoteConnectionsDb(this.GetConnectionString())
                    .RemoteConnection(supplierPortal.SmtpServerId.Value), out apiSmtpSettings);
            }

            return this.Request.CreateResponse(HttpStatusCode.OK, apiSmtpSettings);
        }

        [HttpPut]
        [Route("settings/smtp/supplier-portal")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(void))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
        public HttpResponseMessage SetSmtpSettingsForSupplierPortal(ApiSmtpServer server)
        {
            var ses = this.CreateSesInfo();

            var supplierPortalDb = new SupplierPortalDb(this.GetConnectionString());

            var supplierPortal = supplierPortalDb.GetOrCreate(ses.Cache.Features);

            // The existing WebClientUrl is passed back unchanged, so that of the portal's mail
            // settings only the SMTP server id is replaced.
            supplierPortalDb.UpdateMailSettings(supplierPortal.Id.Value, supplierPortal.WebClientUrl, server.Id);

            return this.Request.CreateResponse(HttpStatusCode.OK);
        }

        [HttpGet]
        [Route("settings/smtp/notification")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiSmtpSettings))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
        public HttpResponseMessage GetSmtpSettingsForNotification()
        {
            // Absent notification settings and an unset server id are handled alike by the two
            // checks below; both produce a null body.
            var notificationSettings = new Pims.Dal.Settings.SettingsDb(this.GetConnectionString())
                .Get<Model.NotificationSettings>();

            ApiSmtpSettings apiSmtpSettings = null;

            if (notificationSettings != null)
            {
                if (notificationSettings.SmtpServerId.HasValue)
                {
                    ApiSmtpSettings.TryParseApiModel(new RemoteConnectionsDb(this.GetConnectionString())
                        .RemoteConnection(notificationSettings.SmtpServerId.Value), out apiSmtpSettings);
                }
            }

            return this.Request.CreateResponse(HttpStatusCode.OK, apiSmtpSettings);
        }

        [HttpPut]
        [Route("settings/smtp/notification")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(void))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.Administrator)]
        public HttpResponseMessage SetSmtpSettingsForNotification(ApiSmtpServer server)
        {
            // Only SmtpServerId is set on a fresh NotificationSettings, which goes to SavePatch
            // rather than through the read-modify-write of the whole document that the MFA
            // endpoint uses.
            var notificationSettings = new Model.NotificationSettings()
            {
                SmtpServerId = server.Id,
            };

            new Pims.Dal.Settings.SettingsDb(this.GetConnectionString())
                .SavePatch(notificationSettings);

            return this.Request.CreateResponse(HttpStatusCode.OK);
        }
    }
}
