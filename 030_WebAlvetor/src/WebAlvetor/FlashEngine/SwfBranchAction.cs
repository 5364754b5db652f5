/*
 * Abstract base for actions that carry a signed 16-bit ActionCount field.
 */
using System;

namespace WebAlvetor.FlashEngine {
  // ------------------------------------------------------------------------
  internal abstract class SwfBranchAction : SwfAction {
    public Int16 ActionCount;

    // ----------------------------------------------------------------------
    protected SwfBranchAction() {}
  }
}
