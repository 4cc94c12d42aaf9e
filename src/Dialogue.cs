/// <summary>
/// A conversation in the current language, as ReadDialogues gives it. Not serializable, so an
/// NPC's dialogue stays null until one is set.
/// </summary>
public class Dialogue
{
    public int id;
    public Sentence[] sentences;

    public class Sentence
    {
        public bool playerTalk;
        public string sentence;
    }
}
