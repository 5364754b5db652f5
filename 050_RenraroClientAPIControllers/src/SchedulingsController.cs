/*
 * Exposes scheduled tasks over REST: list, fetch by id, create, update, delete, start and stop.
 * The two read endpoints use a Tasks data layer built on the connection string, while the other
 * endpoints work through the session object from CreateSesInfo. Create, update and delete first
 * require the EditSchedules role, change the task row, then insert a TaskOperation carrying the
 * operation type, the user id and the task id. Start and stop change no task row: they insert only
 * such an operation and return its id, and make no role check here.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Http;
using NSwag.Annotations;
using Pims.Dal;
using Renraro.Model;
using Renraro.Logic;
using Renraro.ClientAPI.Models.Scheduling;
using Renraro.Scheduling;
using Pims.Web.Authentication;
using Renraro.Localization;
using System.Net;
using System.Net.Http;

namespace Renraro.ClientAPI.Controllers
{
    public class SchedulingsController : BaseController
    {

        [HttpGet]
        [Route("schedulings")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(List<ApiScheduling>))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.API)]
        public HttpResponseMessage GetSchedulings()
        {
            Tasks tasksDAL = new Tasks(GetConnectionString());
            List<Task> tasks = tasksDAL.GetAllTasks();
            List<ApiScheduling> apiServicesDTO = new List<ApiScheduling>();

            // Culture is set before the ApiScheduling objects are built, so any culture-dependent
            // text they produce follows the session user's interface language; GetScheduling does
            // not do this.
            InitializeCulture(SessionUserSettings.InterfaceLanguage);

            foreach (Task task in tasks)
            {
                apiServicesDTO.Add(new ApiScheduling(task));
            }

            return Request.CreateResponse(HttpStatusCode.OK, apiServicesDTO);
        }

        [HttpGet]
        [Route("schedulings/{id}")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiScheduling))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.API)]
        public HttpResponseMessage GetScheduling(int id)
        {
            Tasks tasksDAL = new Tasks(GetConnectionString());
            // The fetched task is passed straight to ApiScheduling with no check for an unknown
            // id.
            Task task = tasksDAL.GetTaskById(id);

            return Request.CreateResponse(HttpStatusCode.OK, new ApiScheduling(task));
        }

        [HttpPost]
        [Route("schedulings")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiScheduling))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.API)]
        public HttpResponseMessage CreateScheduling(ApiScheduling scheduling)
        {
            var sesInfo = CreateSesInfo();

            // The role check comes before any write, so an unauthorized caller changes nothing and
            // gets UserRoleException.
            if (!sesInfo.CommonUserInfo.UserInfo.Roles.EditSchedules.HasRole)
            {
                throw new UserRoleException("User is not authorized for this operation");
            }

            // The id returned by the insert feeds both the Create operation and the final re-read,
            // so the response shows the stored values rather than echoing the request.
            int taskId = sesInfo.DAL.Tasks.InsertTask(scheduling.ToModel());
            sesInfo.DAL.TaskOperations.InsertTaskOperation(TaskOperation.CreateTaskOperationForRunning(Renraro.Scheduling.OperationType.Create,
                sesInfo.CommonUserInfo.UserId, taskId));

            return Request.CreateResponse(HttpStatusCode.OK, new ApiScheduling(sesInfo.DAL.Tasks.GetTaskById(taskId)));
        }

        [HttpPut]
        [Route("schedulings")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(ApiScheduling))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.API)]
        public HttpResponseMessage UpdateScheduling(ApiScheduling scheduling)
        {
            var sesInfo = CreateSesInfo();

            if (!sesInfo.CommonUserInfo.UserInfo.Roles.EditSchedules.HasRole)
            {
                throw new UserRoleException("User is not authorized for this operation");
            }

            sesInfo.DAL.Tasks.UpdateTask(scheduling.ToModel());
            // The request body must carry Id; Id.Value throws when it is null, and that happens
            // only after UpdateTask has already been called.
            sesInfo.DAL.TaskOperations.InsertTaskOperation(TaskOperation.CreateTaskOperationForRunning(Renraro.Scheduling.OperationType.Update,
                sesInfo.CommonUserInfo.UserId, scheduling.Id.Value));

            return Request.CreateResponse(HttpStatusCode.OK, new ApiScheduling(sesInfo.DAL.Tasks.GetTaskById(scheduling.Id.Value)));
        }

        [HttpDelete]
        [Route("schedulings/{id}")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(void))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.API)]
        public HttpResponseMessage DeleteScheduling(int id)
        {
            var sesInfo = CreateSesInfo();

            if (!sesInfo.CommonUserInfo.UserInfo.Roles.EditSchedules.HasRole)
            {
                throw new UserRoleException("User is not authorized for this operation");
            }

            sesInfo.DAL.Tasks.DeleteTask(id);
            // The Delete operation is recorded after the task row is removed, so it refers to an
            // id no longer in Tasks.
            sesInfo.DAL.TaskOperations.InsertTaskOperation(TaskOperation.CreateTaskOperationForRunning(Renraro.Scheduling.OperationType.Delete,
                sesInfo.CommonUserInfo.UserId, id));

            return Request.CreateResponse(HttpStatusCode.OK);
        }

        [HttpGet]
        [Route("schedulings/{id}/start")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(int))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.API)]
        public HttpResponseMessage StartScheduling(int id)
        {
            var sesInfo = CreateSesInfo();
            // Start only queues an operation for the task and returns the new operation id; it
            // makes no EditSchedules check and does not touch the task row.
            var taskOperationId = sesInfo.DAL.TaskOperations.InsertTaskOperation(TaskOperation.CreateTaskOperationForRunning(Renraro.Scheduling.OperationType.Start,
                                                                    sesInfo.CommonUserInfo.UserId, id));

            return Request.CreateResponse(HttpStatusCode.OK, taskOperationId);
        }

        [HttpGet]
        [Route("schedulings/{id}/stop")]
        [SwaggerResponse(HttpStatusCode.OK, typeof(int))]
        [SwaggerResponse(HttpStatusCode.BadRequest, typeof(string))]
        [RenraroJwtAuthentication(RenraroJwtType.API)]
        public HttpResponseMessage StopScheduling(int id)
        {
            var sesInfo = CreateSesInfo();
            // Mirrors StartScheduling with OperationType.Stop, and the caller gets the operation
            // id back in the same way.
            var taskOperationId = sesInfo.DAL.TaskOperations.InsertTaskOperation(TaskOperation.CreateTaskOperationForRunning(Renraro.Scheduling.OperationType.Stop,
                sesInfo.CommonUserInfo.UserId, id));

            return Request.CreateResponse(HttpStatusCode.OK, taskOperationId);
        }
    }
}
