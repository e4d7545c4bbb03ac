/*
 * Two context kinds, ViewModel and Datacontext, valued 0 and 1.
 */
namespace UI.Core.Config {

    public enum ContextType
    {
        ViewModel,
        Datacontext,
    }
}
