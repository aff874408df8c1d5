using UnityEngine;

public class TH_L5Manager : PuzzleManager
{
    [SerializeField]
    TH_L5Totem[] totems;

    private void LateUpdate()
    {
        if (!puzzleCompleted)
        {
            CheckPuzzleCompletion();
        }
    }

    /// <summary>
    /// Completes and plays the win sound once, when every totem faces its required angle.
    /// </summary>
    protected override void CheckPuzzleCompletion()
    {
        for (int i = 0; i < totems.Length; i++)
        {
            if (!totems[i].facingDesiredRot)
            { return; }
        }

        puzzleCompleted = true;

        if (AudioManager.instance)
        {
            AudioManager.instance.PlayOneShotSFX(winSFX, 1);
        }
    }
}
