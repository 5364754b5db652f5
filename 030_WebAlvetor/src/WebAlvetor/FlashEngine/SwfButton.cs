/*
 * A placed button instance whose children come from the button symbol's display list for one
 * state. _currentState is the state wanted and _displayState is the state whose list is shown.
 * Advance reconciles the two by reverting _displayList to the list the symbol resolves, then
 * advances the nested sprites. Child removal is handed to the same display list.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  internal sealed class SwfButton : SwfDisplayContainerObject {
    // ----------------------------------------------------------------------
    // Private
    // ----------------------------------------------------------------------
    private SwfButtonSymbol   _symbol;
    private SwfDisplayList    _displayList;
    private SwfButtonState    _displayState;
    private SwfButtonState    _currentState;

    // ----------------------------------------------------------------------
    // Constructors
    // ----------------------------------------------------------------------
    public SwfButton(SwfPlaceObjectBaseTag placeTag, SwfDisplayContainerObject parent, SwfData.Object actionObj, SwfButtonSymbol symbol) : base(placeTag, parent, actionObj) {
      _symbol       = symbol;
      _displayList  = new SwfDisplayList();
      // StateCount differs from Up, so the first Advance sees a mismatch and loads a list for the
      // wanted state.
      _displayState = SwfButtonState.StateCount;
      _currentState = SwfButtonState.Up;
    }
    // ----------------------------------------------------------------------
    // DisplayObject - overrides
    // ----------------------------------------------------------------------
    public override SwfMovie      Movie {get {return _symbol.Movie;}}

    // ----------------------------------------------------------------------
    // SwfButton
    // ----------------------------------------------------------------------
    public SwfButtonSymbol Symbol {get {return _symbol;}}

    // ----------------------------------------------------------------------
    // SwfDisplayContainerObject - overrides
    // ----------------------------------------------------------------------
    public override SwfDisplayList DisplayList {get {return _displayList;}}

    // ----------------------------------------------------------------------
    public SwfButtonState DisplayState {get {return _displayState;}}
    public SwfButtonState CurrentState {get {return _currentState;}}

    // ----------------------------------------------------------------------
    protected override void Advance(SwfContext context, Boolean initial) {
      KeyValueList<SwfDisplayObject, SwfClipEventActions> childList = context.ChildList;
      // The sizes of both lists on entry are passed to AdvanceChildSprites as the points where
      // this advance's additions begin.
      Int32   childListStart = childList.Count;

      // --------------------------------------------
      // before advancing nested sprite
      // 13.2.0 - destroyee construct, construct events, should happen before precreated objects
      //   if we construct before change state then event for newly created displaylist won't have construct
      if (!initial) {
        // This happens only on later advances; on the initial one the current children are not
        // queued here.
        foreach (ISwfDisplayTag displayTag in _displayList.DisplayTags)
          SwfDisplayContainerObject.AddChildrenToEventList(displayTag, childList);
      }

      // --------------------------------------------
      Int32   actionListStart = context.SpriteActionsList.Count;

      // --------------------------------------------
      // update state before advancing nested sprite
      if (_currentState != _displayState) {
        SwfButtonState  realState;
        // The symbol may resolve the requested state to another one, which is returned in
        // realState.
        SwfDisplayList displayList = _symbol.GetStaticDisplayList(_currentState, out realState);

        // When the resolved state's list is already shown, nothing is reverted and _currentState
        // stays different, so the next Advance resolves it again.
        if (realState != _displayState) {
          _displayState = realState;        // this must be set before Revert

          // The shared empty list takes the place of a missing one, so Revert always receives a
          // list.
          _displayList.Revert(context, this, displayList ?? context.EmptyDisplayList);
        }
      }
      // Records whether this is the initial advance for the child pass that follows.
      _isNewObj = initial;
      SwfDisplayContainerObject.AdvanceChildSprites(context, initial, actionListStart, childListStart);
    }
    // ----------------------------------------------------------------------
    public override Boolean RemoveChildVisual(SwfContext context, SwfPlaceObjectBaseTag placeTag) {
      // Removal goes through the display list, with this button as owner, and its result is
      // returned.
      return _displayList.RemoveObject(context, this, placeTag);
    }
  }
}
