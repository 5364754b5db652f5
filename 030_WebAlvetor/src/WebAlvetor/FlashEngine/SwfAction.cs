/*
 * Base for executable actions: each reports its type and returns data when executed against a
 * context.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    abstract class SwfAction {
        public abstract SwfActionType ActionType { get; }
        public abstract SwfData Execute(SwfContext context);
    }
}
