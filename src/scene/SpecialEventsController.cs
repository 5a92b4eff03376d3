/*
 * Passes the user's Easter, Christmas and Halloween event data to their handlers and refreshes
 * them on every User change event. It subscribes in Start and unsubscribes in OnDestroy, so a
 * destroyed controller is not called.
 */
using UnityEngine;
using drataVio.models;

namespace scene
{
    public class SpecialEventsController : MonoBehaviour
    {
        public EasterHandler easter;
        public XmasHandler xmas;
        public HalloweenHandler halloween;

        void Start()
        {
            ChangeEventSource<User>.Changed += Refresh;
        }

        void OnDestroy()
        {
            ChangeEventSource<User>.Changed -= Refresh;
        }

        public void Refresh()
        {
            easter.SetData(Models.user.easterEvent);
            xmas.SetData(Models.user.xmasEvent);
            halloween.SetData(Models.user.halloweenEvent);
        }

        public void PrepareForIntro(bool introRunning)
        {
            // While the intro runs, each handler gets null. Refresh does not check this flag, so a
            // User change during the intro passes the real data again.
            easter.SetData(introRunning ? null : Models.user.easterEvent);
            xmas.SetData(introRunning ? null : Models.user.xmasEvent);
            halloween.SetData(introRunning ? null : Models.user.halloweenEvent);
        }
    }
}
