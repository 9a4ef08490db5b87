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
        blockHold = Held(KeyCode.I);
        charge = Held(KeyCode.U);
        ki = Pressed(KeyCode.K);
        attack = Pressed(KeyCode.J);
        teleport = Pressed(KeyCode.L);
        counter = Pressed(KeyCode.H);
        superAtk = Pressed(KeyCode.N);
        ultimate = Pressed(KeyCode.O);
        push = Pressed(KeyCode.P);
    }

    float Axis(KeyCode key, KeyCode altKey)
    {
        return Held(key) || Held(altKey) ? 1f : 0f;
    }

    // While the game is paused (time scale 0) the pause view covers the fight's controls, so no key
    // is read.
    bool Held(KeyCode key)
    {
        return Time.timeScale > 0f && Input.GetKey(key);
    }

    bool Pressed(KeyCode key)
    {
        return Time.timeScale > 0f && Input.GetKeyDown(key);
    }
}
