namespace CynoTix.Enums
{
    /// <summary>
    /// Member names are used as action names through ToString(), so they must match the actions.
    /// </summary>
    public enum ActionsHelpers
    {
        History
    }
}
