using UnityEngine;

/// <summary>
/// The player's input, read from the keyboard once a frame by UpdateInput. Held keys (move, block,
/// charge) stay true while down; the action keys are true only on the frame they are pressed.
/// </summary>
public class InputManager
{
    public float moveX;
    public float moveY;
    public bool blockHold;
    public bool charge;
    public bool ki;
    public bool attack;
    public bool teleport;
    public bool counter;
    public bool superAtk;
    public bool ultimate;
    public bool push;

    public void UpdateInput()
    {
        moveX = Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
        moveY = Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
        blockHold = Input.GetKey(KeyCode.I);
        charge = Input.GetKey(KeyCode.U);
        ki = Input.GetKeyDown(KeyCode.K);
        attack = Input.GetKeyDown(KeyCode.J);
        teleport = Input.GetKeyDown(KeyCode.L);
        counter = Input.GetKeyDown(KeyCode.H);
        superAtk = Input.GetKeyDown(KeyCode.N);
        ultimate = Input.GetKeyDown(KeyCode.O);
        push = Input.GetKeyDown(KeyCode.P);
    }

    float Axis(KeyCode key, KeyCode altKey)
    {
        return Input.GetKey(key) || Input.GetKey(altKey) ? 1f : 0f;
    }
}
