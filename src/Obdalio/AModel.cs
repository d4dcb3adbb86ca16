/*
 * Base for models that raise a changed event to their subscribers.
 */
using System;

namespace Obdalio {
  public abstract class AModel {
    protected AModel() {}
    public event EventHandler changed;

    protected void NotifyListeners(EventArgs e) {
      if (changed != null) {
        changed(this, e);
      }
    }
  }
}
