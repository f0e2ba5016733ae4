/*
 * A Fungus command that makes Selection the EventSystem's selection, or passes null when Selection
 * is null, then continues at once.
 */
using Fungus;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;

[CommandInfo("UI", "Set Selected Object", "Sets the currently selected UI element.")]
public class SetCurrentlySelectedGameObjectCommand : Command
{
    public Selectable Selection;

    public override void OnEnter()
    {
        EventSystem.current.SetSelectedGameObject(Selection?.gameObject);
        Continue();
    }
}
