/*
 * Puzzle manager that waits each LateUpdate, until completed, for every totem in its list to face
 * the master totem. It then swaps the gem's material and fires the totem animator's Complete
 * trigger. Next it hides all eye beams, including those of a connecting receiver's child totem,
 * and switches on the eye objects. Finally it calls the base completion.
 */
using System.Collections.Generic;
using UnityEngine;

public class TH_Manager : PuzzleManager
{
    public List<GameObject> totems = new List<GameObject>();

    public Material puzzleCompleteMat;
    public GameObject[] eyes;
    public Animator totemAnim;

    public MeshRenderer gem;

    private void LateUpdate()
    {
        if (!puzzleCompleted)
        {
            CheckPuzzleCompletion();
        }
    }

    protected override void CheckPuzzleCompletion()
    {
        for (int i = 0; i < totems.Count; i++)
        {
            if (!totems[i].GetComponent<TH_Totem>().facingMasterTotem)
            {
                return;
            }
        }

        gem.material = puzzleCompleteMat;
        totemAnim.SetTrigger("Complete");
        for (int i = 0; i < totems.Count; i++)
        {
            totems[i].GetComponent<TH_Totem>().DisableEyeBeams();
            if (totems[i].GetComponent<TH_Totem>().type == TH_TotemType.ConnectingReciever)
            {
                totems[i].GetComponent<TH_Totem>().childTotem.GetComponent<TH_Totem>().DisableEyeBeams();
            }
        }
        for (int i = 0; i < eyes.Length; i++)
        {
            eyes[i].SetActive(true);
        }
        base.CheckPuzzleCompletion();
    }
}
