namespace AI.StateSystem
{
    /// <summary>
    /// Implemented by states and transitions typed to one kind of entity.
    /// </summary>
    public interface IHasEntityType
    {
        System.Type EntityType { get; }
    }
}
