using UnityEngine;

/// <summary>
/// The level's editor mode: it hands the level's vehicle to GameControl, which turns the mode on,
/// and holds the vehicle still while it is edited.
/// </summary>
public class EditorControl : MonoBehaviour
{
    public static EditorControl Instance;
    public Rigidbody2D vehicle;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GameControl.Instance.ActiveEditorMode(vehicle.transform);
    }

    public void ToEditorMode()
    {
        vehicle.velocity = Vector2.zero;
        vehicle.isKinematic = true;
    }

    public void ExitEditorMode()
    {
        vehicle.isKinematic = false;
    }
}
