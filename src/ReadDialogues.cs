using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads the dialogue table Lang/Dialogues: each dialogue holds its sentences, and each sentence
/// its text per language code, like a row of the language tables.
/// </summary>
public static class ReadDialogues
{
    private static Dictionary<int, DialogueData> dialoguesDictionary;

    static ReadDialogues()
    {
        DialogueData[] data = JsonHelper.getJsonArray<DialogueData>(Resources.Load<TextAsset>("Lang/Dialogues").text);
        dialoguesDictionary = data.ToDictionary(key => key.id);
    }

    /// <summary>
    /// The dialogue in the current language, read again on every call so a language change shows;
    /// null when no dialogue has this id.
    /// </summary>
    public static Dialogue GetDialogue(int id)
    {
        if (!dialoguesDictionary.ContainsKey(id))
        {
            return null;
        }

        DialogueData data = dialoguesDictionary[id];
        // The sentences are language rows keyed by their own id, so the language is picked as in
        // every other table.
        Dictionary<int, LangData> texts = LanguageManager.ConvertToDictionary(data.sentences);

        Dialogue dialogue = new Dialogue();
        dialogue.id = data.id;
        dialogue.sentences = new Dialogue.Sentence[data.sentences.Length];

        for (int i = 0; i < data.sentences.Length; i++)
        {
            Dialogue.Sentence sentence = new Dialogue.Sentence();
            sentence.playerTalk = data.sentences[i].playerTalk;
            sentence.sentence = LanguageManager.GetTextFromDictionary(data.sentences[i].id, texts);
            dialogue.sentences[i] = sentence;
        }

        return dialogue;
    }

    [System.Serializable]
    private class DialogueData
    {
        public int id;
        public SentenceData[] sentences;
    }

    [System.Serializable]
    private class SentenceData : LangData
    {
        public bool playerTalk;
    }
}
