/*
 * Requests a HostPlace and gets seated there, either at once when the slot is already validated or
 * after starting validation and waiting for it in a coroutine. DesiredPlace holds the requested
 * slot through the wait and is what the wait finally seats into. Subclasses react to a delayed
 * seating through EndWaitValidatePlaceProccesing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PlacementSystem.Instances
{
    public abstract class HostedObject : MonoBehaviour
    {
        public HostPlace DesiredPlace { get; protected set; }

        private IEnumerator WaitValidatePlaceEnumarator;
        private Coroutine WaitValidatePlaceCoroutine;


        public bool ArrivePlace(HostPlace place)
        {
            // An occupied slot is never taken over, and the result only says whether this object
            // is already its occupant.
            if (place.Guest != null)
                return place.Guest == this;

            // The previous slot is vacated only if this object was actually seated there.
            if (DesiredPlace != place)
                LeavePlace();


            DesiredPlace = place;


            if (place.IsValidate)
                return place.SetGuest(this);
            else
            {
                if (!place.IsValidating)
                    Validate(place);
                // Only one wait runs at a time: a new request replaces the wait for the old place.
                // When the waited place validates, it seats the guest at the current DesiredPlace.
                if (WaitValidatePlaceCoroutine != null)
                    StopCoroutine(WaitValidatePlaceCoroutine);
                WaitValidatePlaceEnumarator = WaitValidatePlaceFunction(place);
                WaitValidatePlaceCoroutine = StartCoroutine(WaitValidatePlaceEnumarator);
                // True here means the request is pending, not that the object is seated. For a
                // base HostPlace, Verify sets IsValidate at once, so the coroutine skips its loop
                // and seats the object before StartCoroutine returns.
                return true;
            }
        }

        public bool CheckValidate(HostPlace validatable)
        {
            // True only for a slot not yet validated whose Verify succeeds.
            return !validatable.IsValidate && validatable.Verify();
        }

        public void LeavePlace()
        {
            // Only a seated object is removed, and one that is still waiting keeps its
            // DesiredPlace.
            if (DesiredPlace != null && DesiredPlace.Guest == this)
            {
                DesiredPlace.LeaveGuest();
                DesiredPlace = null;
            }
        }

        public bool Validate(HostPlace validatable)
        {
            return validatable.Verify();
        }


        private IEnumerator WaitValidatePlaceFunction(HostPlace WaitedValidatable)
        {
            // This checks once per physics step, and if validation stops without success the loop
            // ends and nothing is seated.
            while (WaitedValidatable.IsValidating && !WaitedValidatable.IsValidate)
                yield return new WaitForFixedUpdate();

            if (WaitedValidatable.IsValidate)
                if (DesiredPlace.SetGuest(this))
                    EndWaitValidatePlaceProccesing();

            WaitValidatePlaceEnumarator = null;
            WaitValidatePlaceCoroutine = null;
        }
        protected abstract void EndWaitValidatePlaceProccesing();

    }
}
