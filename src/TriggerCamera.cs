using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the camera follows: this trigger, which the car drags along, or in editor mode the edited
/// vehicle.
/// </summary>
public class TriggerCamera : MonoBehaviour
{
    public List<Transform> targets = new List<Transform>();

    void Awake()
    {
        targets.Add(transform);
    }

    public void RemoveAllTarget()
    {
        targets.Clear();
    }

    public void AddNewTargetEditorMode(Transform target)
    {
        targets.Add(target);
    }

    public void OnExitEditorMode(Transform target)
    {
        targets.Remove(target);
        targets.Add(transform);
    }
}
