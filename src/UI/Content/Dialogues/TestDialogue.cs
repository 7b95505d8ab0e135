/*
 * Declares a dialogue type that adds nothing to the base dialogue.
 */
namespace UI.Content.Dialogues
{
    public class TestDialogue : Core.UIBaseDialogue {}
}
