/*
 * Pairs a button name with optional press and release callbacks; each method runs its callback
 * only when one is set.
 */
using System;

public class GameAction
{
    public Action onEnter;
    public Action onExit;
    public string btnName;

    public void OnEnter()
    {
        if (onEnter != null)
        {
            onEnter();
        }
    }

    public void OnExit()
    {
        if (onExit != null)
        {
            onExit();
        }
    }

    public delegate void Action();
}
