/// <summary>
/// Banner kind for QuestNotification: New shows the new-quest heading, Done the completed one.
/// </summary>
public enum QuestType
{
    New,
    Done
}
