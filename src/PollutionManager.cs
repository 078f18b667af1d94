using System;
using UnityEngine;

public class PollutionManager : Singleton<PollutionManager>
{
    /// <summary>
    /// The total emitted so far; the end screen shows it.
    /// </summary>
    public float pollutionEndAmount;

    public event EventHandler<Arg1> OnPollutionAmount;

    public void PollutionChanged(float amount)
    {
        pollutionEndAmount += amount;
        OnPollutionAmount?.Invoke(this, new Arg1());
    }
}

public class Arg1 : EventArgs
{
}
