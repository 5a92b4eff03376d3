/*
 * Page where a group registers for or withdraws from a group war. While the page is enabled, it
 * subscribes to Group change events and rebuilds its controls on each change. It also rebuilds
 * after a register or unregister action completes. Refresh closes the hosting Window when the user
 * has no group or a war is already running. Otherwise it toggles buttons and hints depending on
 * whether a registration exists and on the user's rights.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class GroupWarRegistrationPage : Page
    {
        [SerializeField] private Button registerButton;
        [SerializeField] private Button unregisterButton;
        [SerializeField] private Logo logo;
        [SerializeField] private Text regText;
        [SerializeField] private GameObject noRightsDisplay;
        [SerializeField] private GameObject notAvailableDisplay;
        [SerializeField] private GameObject noWarHint;
        public override string GetTitle()
        {
            return Models.i18n.Get("groupSectorTitle");
        }
        private void OnEnable()
        {
            // The subscription exists only while the page is enabled, so a disabled page does not
            // refresh from Group changes.
            ChangeEventSource<Group>.Changed += OnGroupChanged;
        }

        private void OnDisable()
        {
            ChangeEventSource<Group>.Changed -= OnGroupChanged;
        }

        private void Refresh()
        {
            // Both guards close the hosting Window instead of drawing the page, since registration
            // only applies to a group that is not at war.
            if (!Models.user.hasGroup)
            {
                Debug.Log("GroupWarRegistrationPage opened/refreshed without group");
                Window.Hide();
                return;
            }

            if (Models.group.groupWar != null)
            {
                Debug.Log("GroupWarRegistrationPage opened/refreshed during groupWar");
                Window.Hide();
                return;
            }

            var reg = Models.group.groupWarRegistration;
            if (reg == null)
            {
                // With no registration, the register button needs both the right to register and a
                // group ready for war; a user with the right but an unready group sees the
                // not-available hint instead.
                var hasRights = Models.group.CanMyUserRegisterForGroupWar();
                unregisterButton.SetActive(false);
                registerButton.SetActive(hasRights && Models.group.IsGroupReadyForGroupWar());
                noRightsDisplay.SetActive(!hasRights);
                notAvailableDisplay.SetActive(hasRights && !Models.group.IsGroupReadyForGroupWar());
                // Hides the parent of the registration text, not only the text.
                regText.transform.parent.gameObject.SetActive(false);
                noWarHint.SetActive(true);

                return;
            }

            // Names the registering member in bold blue and the registration time, as local short
            // time, in bold green.
            regText.text = Models.i18n.Get("groupWar.registration.memberText", "name", reg.member.name.Bold().Color(models.BraretiaColor.BLUE), "time", reg.dt.ToLocalTime().ToString("t").Bold().Color(models.BraretiaColor.GREEN));

            var hasUnregisterRights = Models.group.CanMyUserUnregisterFromGroupWar();
            registerButton.SetActive(false);
            unregisterButton.SetActive(hasUnregisterRights);
            notAvailableDisplay.SetActive(hasUnregisterRights);
            noRightsDisplay.SetActive(!hasUnregisterRights);
            regText.transform.parent.gameObject.SetActive(true);
            noWarHint.SetActive(false);

            logo.SetData(reg.member);
        }

        public void OnRegisterClick()
        {
            // These client-side checks mirror the button visibility and show an error dialog
            // instead of sending a request that cannot succeed.
            if (!Models.group.IsGroupReadyForGroupWar())
            {
                Dialog.Error(Models.i18n.Get("groupWar.registration.errMinMembers"));
                return;
            }

            if (!Models.group.CanMyUserRegisterForGroupWar())
            {
                Dialog.Error(Models.i18n.Get("groupWar.errNoRight"));
                return;
            }

            // The button is wrapped in ActionButton and given to the action; on success the page
            // is rebuilt from the updated models.
            new RegisterForGroupWar(new ActionButton(registerButton)).Run(result => Refresh());
        }

        public void OnUnregisterClick()
        {
            if (!Models.group.CanMyUserUnregisterFromGroupWar())
            {
                Dialog.Error(Models.i18n.Get("groupWar.errNoRight"));
                return;
            }

            new UnregisterFromGroupWar(new ActionButton(unregisterButton)).Run(result => Refresh());
        }

        public void OnGroupChanged()
        {
            Refresh();
        }
    }
}
