/*
 * Handles the terms dialog buttons. Accepting runs the AcceptTerms action and hides the dialog
 * only in its success callback. Viewing opens the German or the default terms site.
 */
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using scene.audio;
using UnityEngine;

namespace prefabs
{
    public class AcceptTermsDialog : MonoBehaviour
    {
        public void OnAcceptTermsClick()
        {
            Sound.BUTTON.Play();
            new AcceptTerms().Run((a) =>
            {
                gameObject.SetActive(false);
            });
        }

        public void OnViewTermsClick()
        {
            Sound.BUTTON.Play();
            // Only a German culture gets the "terms_de" page; every other language gets "terms".
            App.OpenExternalSite(App.Culture.TwoLetterISOLanguageName == "de" ? "terms_de" : "terms");
        }
    }
}
