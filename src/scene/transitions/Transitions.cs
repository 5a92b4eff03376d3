/*
 * Holds one shared instance of each transition and gives short static calls into GameController.
 * Each To method passes its transition to NextView and each Replace method passes it to
 * ReplaceView, with the target and an optional restore action. Back passes a given transition to
 * ViewBack, and BackInstant calls ViewBackInstant. These methods only forward calls. They require
 * GameController.instance to be set.
 */
using System;

namespace scene.transitions
{
    public static class Transitions
    {
        /// <summary>
        /// The transition classes hold no fields, so one instance can be shared by every call
        /// without keeping state between runs.
        /// </summary>
        public static readonly ITransition FADE_AND_PAN = new FadeAndPanTransition();
        public static readonly ITransition FADE = new FadeTransition();
        public static readonly ITransition INSTANT = new InstantTransition();
        public static readonly ITransition PAN = new PanTransition();

        /// <summary>
        /// customRestoreAction defaults to null and is passed to GameController unchanged.
        /// </summary>
        public static void FadeAndPanTo(IViewState target, Action customRestoreAction = null)
        {
            GameController.instance.NextView(FADE_AND_PAN, target, customRestoreAction);
        }

        public static void FadeAndPanReplace(IViewState target, Action customRestoreAction = null)
        {
            GameController.instance.ReplaceView(FADE_AND_PAN, target, customRestoreAction);
        }

        public static void FadeTo(IViewState target, Action customRestoreAction = null)
        {
            GameController.instance.NextView(FADE, target, customRestoreAction);
        }

        public static void FadeReplace(IViewState target, Action customRestoreAction = null)
        {
            GameController.instance.ReplaceView(FADE, target, customRestoreAction);
        }

        public static void InstantTo(IViewState target, Action customRestoreAction = null)
        {
            GameController.instance.NextView(INSTANT, target, customRestoreAction);
        }

        public static void InstantReplace(IViewState target, Action customRestoreAction = null)
        {
            GameController.instance.ReplaceView(INSTANT, target, customRestoreAction);
        }

        public static void PanTo(IViewState target, Action customRestoreAction = null)
        {
            GameController.instance.NextView(PAN, target, customRestoreAction);
        }

        public static void PanReplace(IViewState target, Action customRestoreAction = null)
        {
            GameController.instance.ReplaceView(PAN, target, customRestoreAction);
        }

        /// <summary>
        /// The caller chooses the transition, for example Transitions.FADE, since going back has no
        /// fixed style here.
        /// </summary>
        public static void Back(ITransition transition)
        {
            GameController.instance.ViewBack(transition);
        }

        public static void BackInstant()
        {
            GameController.instance.ViewBackInstant();
        }
    }
}
