/*
 * Holds one unit slot's position data, set with SetData and read back through con. SetData is
 * virtual so subclasses can do more when a slot is assigned.
 */
using Constants = drataVio.models.Constants;
using UnityEngine;
using drataVio.core.actions;
using scene;

namespace battle
{
    public class PositionController : MonoBehaviour
    {
        protected Constants.UnitPosition _position;
        public Constants.UnitPosition con { get { return _position; } }

        public virtual void SetData(Constants.UnitPosition position)
        {
            _position = position;
        }
    }
}
