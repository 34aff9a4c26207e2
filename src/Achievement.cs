using System.Collections.Generic;

/// <summary>
/// A mission: up to three objectives, achieved when all of them are completed.
/// </summary>
public class Achievement
{
    public List<Objective> Objectives { get; private set; }

    public Achievement(params Objective[] objectives)
    {
        Objectives = new List<Objective>(objectives);
    }

    public bool IsAchieved
    {
        get
        {
            return Objectives.TrueForAll(o => o.Completed);
        }
    }
}
