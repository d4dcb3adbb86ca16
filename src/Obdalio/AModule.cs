/*
 * Base for named modules that App keys by Name and starts through Init.
 */
namespace Obdalio {
  public abstract class AModule {
    public abstract string Name();
    public abstract void Init();
    protected AModule() {}
  }
}
