namespace Bobcat.Shared.Validation
{
    /// <summary>
    /// Untyped base of IStateValidator&lt;TState&gt;.
    /// </summary>
    public interface IStateValidator
    {
    }
}
