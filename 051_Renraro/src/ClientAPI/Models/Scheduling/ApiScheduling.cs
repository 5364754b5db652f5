using System;
using System.Collections.Generic;
using System.Linq;

using Renraro.Localization;
using Renraro.Scheduling;

namespace Renraro.ClientAPI.Models.Scheduling
{
	/// <summary>
	/// The representation of a single scheduling object
	/// </summary>
	public class ApiScheduling
	{
		/// <summary>
		/// Gets or sets the unique id of the scheduling
		/// </summary>
		public int? Id { get; set; }

		/// <summary>
		/// Gets or sets the id of the folder containing the scheduling
		/// </summary>
		public int? FolderId { get; set; }

		/// <summary>
		/// Gets or sets whether the scheduling is enabled or not
		/// </summary>
		public bool Enabled { get; set; }

		/// <summary>
		/// Gets or sets the name of the scheduling
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the description
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the trigger (describes how often will the task be executet)
		/// </summary>
		public ApiScheduleTrigger Trigger { get; set; }

		/// <summary>
		/// Gets or sets a general description of the trigger (i.e., "every day", "never", etc.)
		/// </summary>
		public string TriggerDescription { get; set; }

		/// <summary>
		/// Gets or sets the status - whether the action is running or idle
		/// </summary>
		public TaskStatus Status { get; set; }

		/// <summary>
		/// Gets of sets the list of actions that will be executed
		/// </summary>
		public List<ApiScheduleAction> ActionList { get; set; }

		/// <summary>
		/// Gets or sets how many times will be attempted to reperform the task if it returned a error-result
		/// </summary>
		public int RetryAttemptsIfFailed { get; set; }

		/// <summary>
		/// Gets or sets after how many seconds will retry the task after a error-result
		/// </summary>
		public int RetryAfterXSeconds { get; set; }

		/// <summary>
		/// Gets or sets the result of the last run
		/// </summary>
		public TaskLastRunResult LastResult { get; set; }

		/// <summary>
		/// Gets or sets the last run time
		/// </summary>
		public DateTimeOffset? LastRunTime { get; set; }

		/// <summary>
		/// Gets or sets the last execution time(seconds) of the scheduling(nullable)
		/// </summary>
		public TimeSpan? LastRunDuration { get; set; }

		/// <summary>
		/// Gets or sets the date on which the scheduling was created
		/// </summary>
		public DateTime? CreatedDate { get; set; }

		/// <summary>
		/// Gets or sets the user who created the scheduling
		/// </summary>
		public string CreatedBy { get; set; }

		/// <summary>
		/// Gets or sets the date the scheduling was last modified
		/// </summary>
		public DateTime? ModifiedDate { get; set; }

		/// <summary>
		/// Gets or sets the user who last modified the scheduling
		/// </summary>
		public string ModifiedBy { get; set; }

		/// <summary>
		/// Gets or sets the error message if scheduling did not run properly
		/// </summary>
		public string ErrorMessage { get; set; }

		/// <summary>
		/// Gets or sets the error callstack if scheduling did not run properly
		/// </summary>
		public string ErrorCallstack { get; set; }

		/// <summary>
		/// Display Name
		/// </summary>
		public string DisplayName { get; set; }

		/// <summary>
		/// Intended for deserialization 
		/// </summary>		
		public ApiScheduling() { }

		/// <summary>
		/// Creates an instances of the class and fills in the data
		/// </summary>
		/// <param name="task">Source Scheduling class</param>
		public ApiScheduling(Task task )
		{
			// Only the first trigger is represented, and any further triggers are dropped. A task
			// without triggers gives a null trigger.
			TaskTrigger taskTrigger = task.Triggers.FirstOrDefault();

			Id = task.Id;
			FolderId = task.FolderId;
			// The task counts as enabled only when the task and its first trigger are both
			// enabled. With no trigger, the task flag alone decides.
			Enabled = task.Enabled && (taskTrigger?.Enabled ?? true);
			Name = task.Name;
			Description = task.Description;
			Trigger = taskTrigger != null ? new ApiScheduleTrigger( taskTrigger.Schedule ) : null;
			// Disabled takes precedence. Otherwise a missing trigger is described as "never". The
			// text comes from the localized resources, unlike DisplayName, which is English.
			TriggerDescription = Enabled ? ( Trigger != null ? taskTrigger.Schedule.ToDescription() : LOC.TEXT( LOC.ID._SCHEDULING_NEVER ) ) : LOC.TEXT( LOC.ID._SCHEDULING_DISABLED );
			Status = task.Status;
			// ActionList and Settings are dereferenced without null checks, so the task must carry
			// both.
			ActionList = task.ActionList.Select(a => new ApiScheduleAction(a)).ToList();
			RetryAttemptsIfFailed = task.Settings.RetryAttemptsIfFailed;
			RetryAfterXSeconds = task.Settings.RetryAfterXSeconds;
			LastResult = task.LastResult;
			LastRunTime = task.LastRunTime;
			LastRunDuration = task.LastRunDuration;
			CreatedDate = task.CreatedDate;
			CreatedBy = task.CreatedBy;
			ModifiedDate = task.ModifiedDate;
			ModifiedBy = task.ModifiedBy;
			// ErrorMessage and ErrorCallstack are not filled from the task, and ToModel does not
			// pass them back either.
			DisplayName = task.ActionToEnglishDescription();
		}

		/// <summary>
		/// Creates an instance of the model class and fills in the data
		/// </summary>
		/// <returns>instance of type Task</returns>
		public Task ToModel()
		{
			// The trigger list stays null when there is no trigger or its frequency is NONE.
			TaskTriggerList triggerList = null;

			// If this is selected, no need to create a new trigger.Because you cannot edit the schedule
			if ( Trigger != null && Trigger.Frequency != Frequency.NONE )
			{
				triggerList = TaskTriggerList.CreateEmptyTaskTriggerList();
				// Enabled is stored on the trigger as well. On read it is combined from task and
				// trigger, so a disabled flag round-trips to both.
				triggerList.Add( TaskTrigger.CreateOnAScheduleTrigger( Enabled, Trigger.ToModel() ) );
			}

			TaskActionList taskActionList = null;

			// A null or empty action list both give a null TaskActionList, never an empty one.
			if ( ActionList != null && ActionList.Any() )
			{
				taskActionList = TaskActionList.CreateEmptyTaskActionList();

				foreach ( ApiScheduleAction action in ActionList )
				{
					taskActionList.Add( action.ToModel() );
				}
			}

			// Both retry values are passed through without range checks.
			TaskSettings taskSettings = TaskSettings.CreateSettings( RetryAttemptsIfFailed, RetryAfterXSeconds );

			// TriggerDescription, DisplayName and the error fields are not part of the model and
			// are not converted back.
			return Task.CreateTask( Id,
										FolderId,
										Enabled,
										Name,
										Description,
										triggerList,
										Status,
										taskActionList,
										taskSettings,
										LastResult,
										LastRunTime,
										LastRunDuration,
										CreatedDate,
										CreatedBy,
										ModifiedDate,
										ModifiedBy );
		}
	}
}
