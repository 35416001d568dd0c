/*
 * Extends StuffHelper with a placeholder transform for the weapon shown in previews.
 */
using UnityEngine;

public class PreviewStuffHelper : StuffHelper {
    [Separator("Preview parameters")]
    public Transform PreviewWeaponPlaceholder;
}
