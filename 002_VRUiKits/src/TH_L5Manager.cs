using UnityEngine;

public class TH_L5Manager : PuzzleManager
{
    [SerializeField]
    TH_L5Totem[] totems;

    /// <summary>
    /// Plays the win sound only when every totem faces its required angle; the check runs each time
    /// it is called.
    /// </summary>
    protected override void CheckPuzzleCompletion()
    {
        for (int i = 0; i < totems.Length; i++)
        {
            if (!totems[i].facingDesiredRot)
            { return; }
        }

        if (AudioManager.instance)
        {
            AudioManager.instance.PlayOneShotSFX(winSFX, 1);
        }
    }
}
