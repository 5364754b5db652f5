using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Model.Actions;
using Action = Renraro.Model.Actions.Action;

namespace Renraro.Actions
{
    /// <summary>
    /// Runs stored actions: their commands in order (groups in place, ignored elements skipped)
    /// over named data tables (<see cref="DataSources"/>). Runs ExecuteAction and WriteCsv
    /// commands; any other command type fails as not available, handled by the command's OnError.
    /// </summary>
    public class PActions : IDisposable
    {
        readonly Pims.Dal.Actions actionsDal;

        public PActions(Pims.Dal.Actions actionsDal, Invoker invoker)
        {
            this.actionsDal = actionsDal;
            Invoker = invoker;
        }

        public Invoker Invoker { get; }

        /// <summary>The data tables the commands read and write, by name.</summary>
        public ActionDataSources DataSources { get; } = new ActionDataSources();

        public async Task ExecuteActionAsync(int actionId)
        {
            await foreach (var step in ExecuteActionStepsAsync(actionId.ToString()))
            {
            }
        }

        /// <summary>Runs the action one command at a time, yielding each command after it ran.</summary>
        public async IAsyncEnumerable<PActionStep> ExecuteActionStepsAsync(string actionId, [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            if (!int.TryParse(actionId, out var id))
            {
                throw new ArgumentException($"'{actionId}' is not an action id.", nameof(actionId));
            }
            await foreach (var step in runAction(id, new HashSet<int>(), cancellationToken))
            {
                yield return step;
            }
        }

        async IAsyncEnumerable<PActionStep> runAction(int actionId, HashSet<int> running, [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            var action = actionsDal.GetAction(actionId) ?? throw new InvalidOperationException($"Action with id {actionId} does not exist.");
            if (!running.Add(actionId))
            {
                throw new InvalidOperationException($"Action with id {actionId} executes itself.");
            }
            try
            {
                if (action.Ignore)
                {
                    yield break;
                }
                foreach (var command in commandsInOrder(action.Elements))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    var nested = new List<PActionStep>();
                    Exception failure = null;
                    try
                    {
                        if (command.CommandType == ActionCommandType.ExecuteAction)
                        {
                            var nestedId = command.ExecuteActionId ?? throw new InvalidOperationException($"Command '{command.Title}' names no action to execute.");
                            await foreach (var step in runAction(nestedId, running, cancellationToken))
                            {
                                nested.Add(step);
                            }
                        }
                        else
                        {
                            await executeCommandAsync(command, cancellationToken);
                        }
                    }
                    catch (Exception ex) when (!(ex is OperationCanceledException))
                    {
                        failure = ex;
                    }
                    foreach (var step in nested)
                    {
                        yield return step;
                    }
                    if (failure != null)
                    {
                        await foreach (var step in handleError(command, failure, running, cancellationToken))
                        {
                            yield return step;
                        }
                    }
                    yield return new PActionStep(actionId, command);
                }
            }
            finally
            {
                running.Remove(actionId);
            }
        }

        async IAsyncEnumerable<PActionStep> handleError(ActionCommand command, Exception failure, HashSet<int> running, [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            switch (command.OnError)
            {
                case ActionErrorHandlingType.ProceedOnError:
                    yield break;
                case ActionErrorHandlingType.ExecuteActionOnErrorAndProceed:
                case ActionErrorHandlingType.ExecuteActionOnErrorAtEndOfLoop:
                case ActionErrorHandlingType.ExecuteActionOnErrorAndStop:
                    if (command.OnErrorActionId.HasValue)
                    {
                        await foreach (var step in runAction(command.OnErrorActionId.Value, running, cancellationToken))
                        {
                            yield return step;
                        }
                    }
                    if (command.OnError == ActionErrorHandlingType.ExecuteActionOnErrorAndStop)
                    {
                        throw failure;
                    }
                    yield break;
                default:
                    throw failure;
            }
        }

        static IEnumerable<ActionCommand> commandsInOrder(IEnumerable<ActionElementBase> elements)
        {
            foreach (var element in (elements ?? Enumerable.Empty<ActionElementBase>()).Where(e => !e.Ignore).OrderBy(e => e.Order))
            {
                if (element is ActionGroup group)
                {
                    foreach (var command in commandsInOrder(group.Commands))
                    {
                        yield return command;
                    }
                }
                else if (element is ActionCommand command)
                {
                    yield return command;
                }
            }
        }

        async Task executeCommandAsync(ActionCommand command, CancellationToken cancellationToken)
        {
            switch (command.CommandType)
            {
                case ActionCommandType.WriteCsv:
                    await writeCsvAsync(command, cancellationToken);
                    break;
                default:
                    throw new NotSupportedException($"Action command type {command.CommandType} is not available in this build.");
            }
        }

        /// <summary>Writes the data table named From as CSV (header line, then rows) to the file To.</summary>
        async Task writeCsvAsync(ActionCommand command, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(command.From) || !DataSources.TryGetValue(command.From, out var table))
            {
                throw new InvalidOperationException($"Command '{command.Title}' reads the data table '{command.From}', which does not exist.");
            }
            if (string.IsNullOrEmpty(command.To))
            {
                throw new InvalidOperationException($"Command '{command.Title}' names no file to write.");
            }
            var csv = new StringBuilder();
            csv.AppendLine(string.Join(",", table.Columns.Cast<DataColumn>().Select(c => csvField(c.ColumnName))));
            foreach (DataRow row in table.Rows)
            {
                csv.AppendLine(string.Join(",", row.ItemArray.Select(v => csvField(Convert.ToString(v)))));
            }
            File.WriteAllText(command.To, csv.ToString());
            DataSources.JobOutputs.Add(new Renraro.Jobs.JobOutput_File(Path.GetFileName(command.To), File.ReadAllBytes(command.To)));
        }

        static string csvField(string value)
        {
            value ??= string.Empty;
            return value.IndexOfAny(new[] { ',', '"', '\n', '\r' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
        }

        public void Dispose()
        {
            foreach (var table in DataSources.Values)
            {
                table.Dispose();
            }
            DataSources.Clear();
        }
    }
}
