/*
 * Announces the start of a happening. It shows a bold started line, then the type's description
 * and the event's dtEnd converted to local time in the short "g" format, and plays the feedback
 * sound.
 */
using System;
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class HappeningStartFeedback : AbstractFeedback<HappeningStartEvent>
    {
        public Text message;

        public override AbstractFeedback InitFromEvent(HappeningStartEvent e)
        {
            SetData(e.type, e.dtEnd);
            return this;
        }

        private void SetData(string type, DateTime dtEnd)
        {
            message.text = Models.i18n.Get("happening.started").Bold() + "\n" + Models.i18n.Get("happening." + type + ".description") + " " + Models.i18n.Get("happening.end") + " " + dtEnd.ToLocalTime().ToString("g").Color(VikColor.BLUE);
            Sound.FEEDBACK.Play();
        }
    }
}
