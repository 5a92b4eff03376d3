/*
 * Feedback panel for an OutpostAssignedEvent. InitFromEvent sets the localized message and picks
 * the icon for the event's ware type. It also wires the button to open the outposts page for that
 * ware type and then move on to the next feedback.
 */
using drataVio.core.serverEvent;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;
using prefabs;

namespace drataVio.tutorial
{
    public class OutpostAssignedFeedback : AbstractFeedback<OutpostAssignedEvent>
    {
        public Text text;
        public Button button;
        public Image image;

        public Sprite amberSprite;
        public Sprite ironSprite;
        public Sprite clothSprite;
        public Sprite silverSprite;

        public override AbstractFeedback InitFromEvent(OutpostAssignedEvent evt)
        {
            text.text = Models.i18n.Get("feedback.oupostAssigned");
            image.sprite = GetSprite(evt.wareType);

            // Clearing the old listeners first means a reused panel only reacts to the latest
            // event's ware type.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                Fullscreen.Show<OutpostsPageController>(e => e.SetType(evt.wareType));
                prefabs.Feedback.Next();
            });

            return this;
        }

        private Sprite GetSprite(string wareType)
        {
            switch (wareType)
            {
                case "amber":
                    return amberSprite;
                case "iron":
                    return ironSprite;
                case "cloth":
                    return clothSprite;
                case "silver":
                    return silverSprite;
                default:
                    // Any ware type other than amber, iron, cloth or silver falls back to the
                    // shared empty sprite.
                    return global::scene.ResourceHolder.emptySprite;
            }
        }
    }
}
