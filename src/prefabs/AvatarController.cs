/*
 * Keeps a Logo showing the current user: while enabled it listens for user change events and
 * pushes Models.user into the logo on each change.
 */
using drataVio.models;
using UnityEngine;

namespace prefabs
{
    public class AvatarController : MonoBehaviour
    {
        public Logo logo;
        
        void OnEnable()
        {
            ChangeEventSource<User>.Changed += OnUserChanged;
        }

        void OnDisable()
        {
            ChangeEventSource<User>.Changed -= OnUserChanged;
        }

        private void OnUserChanged()
        {
            logo.SetData(Models.user, true);
        }
    }
}
