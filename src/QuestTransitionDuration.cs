/// <summary>
/// Names are the transition animator's triggers; values are the wait in seconds, less one.
/// </summary>
public enum QuestTransitionDuration
{
    Short = 0,
    Middle = 1,
    Long = 2
}
