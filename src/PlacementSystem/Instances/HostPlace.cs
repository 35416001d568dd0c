/*
 * A slot that seats at most one HostedObject and admits it only after validation passes.
 * Subclasses define validation through Verify, ResetValidate and the IsValidate and IsValidating
 * flags, which HostedObject polls while it waits. Listeners hear every seating attempt and every
 * change of occupant.
 */
using UnityEngine;


namespace PlacementSystem.Instances
{
    public abstract class HostPlace : MonoBehaviour
    {
        [SerializeField] private Transform TransformPlace;
        public Transform Position => TransformPlace;

        [SerializeField] private PlacementHost _host;
        public PlacementHost Host => _host;


        public delegate void HostInteractionHandler(HostedObject guest, HostPlace place);


        public event HostInteractionHandler OnUpdateGuest;
        public event HostInteractionHandler OnTrySetGuest;
        private HostedObject _guest;
        public HostedObject Guest
        {
            get
            {
                return _guest;
            }
            private set
            {
                _guest = value;
                // This fires on every assignment, including the null written by LeaveGuest.
                OnUpdateGuest?.Invoke(_guest, this);
            }
        }



        public virtual bool IsValidate { get; protected set; }
        public bool IsValidating { get; protected set; }



        public bool SetGuest(HostedObject newGuest)
        {
            // It is raised before the checks, so listeners also hear attempts that fail.
            OnTrySetGuest?.Invoke(newGuest, this);
            if (Guest == null && IsValidate)
            {
                // Seating first makes the ArrivePlace call below stop at its first check, which
                // finds this guest seated and returns true.
                Guest = newGuest;
                return newGuest.DesiredPlace == this && newGuest.ArrivePlace(this);
            }
            else return false;

        }

        public void LeaveGuest()
        {
            Guest = null;

        }

        public virtual void ResetValidate()
        {
            IsValidate = false;
        }

        public virtual bool Verify()
        {
            // The base slot passes at once and never sets IsValidating.
            IsValidate = true;
            return IsValidate;
        }
    }

}
