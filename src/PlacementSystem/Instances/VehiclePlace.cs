/*
 * A vehicle slot that counts as validated while its door is fully open. Verify starts opening the
 * door and marks the slot as validating, the door's open event clears that mark, and ResetValidate
 * closes the door. It also offers enter and exit points and typed container lookup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PlacementSystem.Instances
{
    public class VehiclePlace : HostPlace
    {
        [SerializeField] DoorAnimator doorAnimator;
        public Transform EnterPosition => _enterPosition;
        [SerializeField] Transform _enterPosition;
        public Transform ExitPosition => _exitPosition;
        [SerializeField] Transform _exitPosition;
        [SerializeField] List<MetaringContainer> metarings;
        public bool IsAnimationInteraction => _animationInteraction;
        [SerializeField] bool _animationInteraction = true;

        /// <summary>
        /// The value comes from the door state, so writes through the setter are ignored.
        /// </summary>
        public override bool IsValidate { get => doorAnimator.IsFullOpen; protected set { } }

        public override bool Verify()
        {
            if (!doorAnimator.IsFullOpen)
            {
                IsValidating = true;
                doorAnimator.OpenDoor();
            }
            // Always true, even while the door is still opening, because callers wait on
            // IsValidating and IsValidate.
            return true;
        }

        public override void ResetValidate()
        {
            if (doorAnimator != null && !doorAnimator.IsFullClose)
            {
                IsValidating = false;
                doorAnimator.CloseDoor();
            }
        }

        /// <summary>
        /// Returns the first container of the requested type in list order, or null.
        /// </summary>
        public T GetMetaring<T>() where T : MetaringContainer
        {
             foreach(var element in metarings)
                if (element is T)
                    return element as T;

            return null;
        }
        protected virtual void Awake()
        {
            if (doorAnimator != null)
                doorAnimator.OnDoorOpen += EndValidatin;
        }

        protected virtual void OnDestroy()
        {
            // Unsubscribing stops the door from calling back into a destroyed slot.
            if (doorAnimator != null)
                doorAnimator.OnDoorOpen -= EndValidatin;
        }

        void EndValidatin()
        {
            IsValidating = false;
        }
    }
}
