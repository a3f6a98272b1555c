/// <summary>
/// Which of a TransitionManager's collections plays; the value indexes m_transitions.
/// </summary>
public enum TransitionPlacement
{
    BringIn,
    Dismiss
}
