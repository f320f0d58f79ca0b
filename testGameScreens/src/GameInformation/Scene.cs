/*
 * A read-only record of one story scene: background and portrait names, dialogue lines, choice
 * lines, an attribute, fork lines and the next scene's key.
 */
using System.Collections.Generic;

namespace test.GameInformation
{
    /// <summary>
    /// One scene of the story, as parseScenes reads it from its file.
    /// </summary>
    public class Scene
    {
        #region Properties
        public string BG { get; private set; }
        public string Portrait { get; private set; }
        public List<string> Dialogue { get; private set; }
        public List<string> Choice { get; private set; }
        public string Attribute { get; private set; }
        public List<string> Fork { get; private set; }
        public string Next { get; private set; }
        #endregion

        /// <summary>
        /// The lists are kept as given, not copied, so changes made to them through the getters
        /// show in the scene.
        /// </summary>
        public Scene(string key, string bg, string portrait, List<string> dialogue, List<string> choice, string attribute, List<string> fork, string next)
        {
            BG = bg;
            Portrait = portrait;
            Dialogue = dialogue;
            Choice = choice;
            Attribute = attribute;
            Fork = fork;
            Next = next;
        }
    }
}
