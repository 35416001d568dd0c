namespace AI.StateSystem
{
    /// <summary>
    /// Called with a transition that wants to switch its state machine to its destination.
    /// </summary>
    public delegate void TransitionHandler(Transition transition);
}
