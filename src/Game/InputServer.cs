using UnityEngine;

/// <summary>Turns the touch buttons into the player's moves.</summary>
public class InputServer : MonoBehaviour
{
    public static InputServer instance;

    private void Awake() { instance = this; }
    public void leftButtonDown() { }
    public void leftButtonUp() { }
    public void leftButtonDown2() { }
    public void leftButtonUp2() { }
    public void rightButtonEventDown() { }
    public void rightButtonEventDown_left() { }
    public void rightButtonEventUp() { }
}
