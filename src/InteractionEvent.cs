/*
 * A serializable parameterless UnityEvent type, so Unity can store and edit it in serialized
 * fields.
 */
using UnityEngine.Events;

[System.Serializable]
public class InteractionEvent : UnityEvent
{
}
