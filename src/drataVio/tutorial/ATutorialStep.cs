/*
 * Base for tutorial hints: a named step with display text, speaker and sound flags. Init says
 * whether the step applies, and Complete records it. Completion is stored in two places, the
 * user's tutorial list and a local DataStore flag, and IsCompleted accepts either one.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;

namespace drataVio.tutorial
{
    public abstract class ATutorialStep
    {
        protected string name { get; set; }
        public string text { get; protected set; }
        public bool useFemaleSpeaker { get; protected set; }

        public bool noSound { get; protected set; }

        public virtual bool Init()
        {
            return true;
        }

        public virtual void Complete()
        {
            // The local records are written only once per name, but the "tutorialComplete" request
            // below is sent on every call.
            if (!Models.user.tutorial.Contains(name))
            {
                Models.user.tutorial.Add(name);
                DataStore.SetInt(name, 1);
            }
            new ModifyUserSystem("tutorialComplete", name).Run();
        }

        public bool IsCompleted()
        {
            // A step counts as done if either store has it, so for example a local flag of 1 alone
            // is enough.
            return Models.user.tutorial.Contains(name) || DataStore.GetInt(name, 0) == 1;
        }

    }
}
