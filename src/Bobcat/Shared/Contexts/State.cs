namespace Bobcat.Shared.Contexts
{
    /// <summary>
    /// Base of the states that an operator threads through its operations.
    /// </summary>
    public abstract class State
    {
    }
}
