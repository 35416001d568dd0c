/*
 * Attribute with no members that serves only as a Unity PropertyAttribute marker on fields.
 */
using UnityEngine;
using Game.Items;

public class ShowOnlyAttribute : PropertyAttribute
{
}
