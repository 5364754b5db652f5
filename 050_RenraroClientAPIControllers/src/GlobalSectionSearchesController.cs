/*
 * Create, read, update and delete endpoints for global section searches, each opening its own
 * GlobalSectionSearchesDb from the connection string. All actions allow any CORS origin; the two
 * reads accept user-verification tokens while the writes use the default token check. Create and
 * update stamp the current user as modifier before writing; update also sets the modified time to
 * local now.
 */
using Renraro.ClientAPI.Models.GlobalSectionSearch;
using Renraro.Web.Handlers;
using Pims.Dal;
using Pims.Dal.GlobalSectionSearches;
using Pims.Web.Authentication;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Cors;

namespace Renraro.ClientAPI.Controllers
{
    [SkipModelStateValidation]
    public class GlobalSectionSearchesController : BaseController
    {
        [HttpGet]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        [RenraroJwtAuthentication(RenraroJwtType.UserVerification)]
        [Route("globalSectionSearches")]
        public List<ApiGlobalSectionSearch> GetGlobasSectionSearches()
        {
            GlobalSectionSearchesDb db = new GlobalSectionSearchesDb(GetConnectionString());
            var dbSearches = db.GetAllSearches();
            var apiSearches = dbSearches.Select(s => new ApiGlobalSectionSearch(s)).ToList();
            return apiSearches;
        }

        /// <summary>
        /// After insert the search is read back by its new id, so the response carries values set
        /// by the database.
        /// </summary>
        [HttpPost]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        [RenraroJwtAuthentication]
        [Route("globalSectionSearches")]
        public ApiGlobalSectionSearch CreateGlobalSectionSearch([FromBody] ApiGlobalSectionSearch search)
        {
            GlobalSectionSearchesDb db = new GlobalSectionSearchesDb(GetConnectionString());
            search.ModifiedBy = Username;
            int id = db.Insert(search.ToModel());
            return new ApiGlobalSectionSearch(db.GetSearch(id));
        }

        [HttpGet]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        [RenraroJwtAuthentication(RenraroJwtType.UserVerification)]
        [Route("globalSectionSearches/{id}")]
        public ApiGlobalSectionSearch GetGlobalSectionSearch(int id)
        {
            GlobalSectionSearchesDb db = new GlobalSectionSearchesDb(GetConnectionString());
            return new ApiGlobalSectionSearch(db.GetSearch(id));
        }

        /// <summary>
        /// The response is the incoming object with the modifier and time added, not a fresh read
        /// from the database.
        /// </summary>
        [HttpPatch]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        [RenraroJwtAuthentication()]
        [Route("globalSectionSearches")]
        public ApiGlobalSectionSearch UpdateGlobalSectionSearch([FromBody] ApiGlobalSectionSearch search)
        {
            GlobalSectionSearchesDb db = new GlobalSectionSearchesDb(GetConnectionString());
            search.ModifiedBy = Username;
            search.ModifiedDate = DateTime.Now;
            db.Update(search.ToModel());
            return search;
        }

        /// <summary>
        /// The search is loaded by id first because Delete takes the model object, not the id.
        /// </summary>
        [HttpDelete]
        [EnableCors(origins: "*", headers: "*", methods: "*")]
        [RenraroJwtAuthentication()]
        [Route("globalSectionSearches/{id}")]
        public HttpResponseMessage DeleteGlobalSectionSearch(int id)
        {
            GlobalSectionSearchesDb db = new GlobalSectionSearchesDb(GetConnectionString());
            GlobalSectionSearch search = db.GetSearch(id);
            db.Delete(search);
            return Request.CreateResponse(System.Net.HttpStatusCode.OK);
        }
    }
}
