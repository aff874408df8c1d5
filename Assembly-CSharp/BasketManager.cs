/*
 * Runs a basket puzzle. Each frame it lights a gem for every newly hit basket and plays a rising
 * sound. Once all baskets are hit, it opens the portal. A weapon entering this object's own
 * trigger clears progress.
 */
using UnityEngine;

public class BasketManager : PuzzleManager {
    /// <summary>
    /// baskets and gems are paired by index, so gems needs at least as many entries as baskets.
    /// </summary>
    [SerializeField] private BasketController[] baskets;
    [SerializeField] private GameObject[] gems;
    [SerializeField] private GameObject portal;

    /// <summary>
    /// basketSFX is indexed by the running hit count: the first lit gem plays entry 0, the second
    /// plays entry 1, and so on.
    /// </summary>
    [SerializeField] private AudioClip[] basketSFX;
    [SerializeField] private AudioClip resetSFX;


    private int basketsHit;

    private void OnTriggerEnter(Collider col) {
        if (col.gameObject.layer == LayerMask.NameToLayer("Weapon"))
            ResetBaskets();
    }

    private void Update () {
        if (!PuzzleCompleted) CheckPuzzleCompletion();
    }

    private void ResetBaskets () {
        // Once the puzzle is won, a reset is ignored and the portal and gems stay as they are.
        if (puzzleCompleted) return;

        for (int a = 0; a < baskets.Length; a++) {
            baskets[a].hit = false;
            gems[a].SetActive(false);
        }

        if (AudioManager.instance)
            AudioManager.instance.PlayOneShotSFX(resetSFX);

        basketsHit = 0;
    }

    protected override void CheckPuzzleCompletion () {
        for (int a = 0; a < baskets.Length; a++) {
            // The gem's active state records that a hit was already counted, so each basket adds
            // to basketsHit only once per reset.
            if (baskets[a].hit && !gems[a].activeSelf) {
                gems[a].SetActive(true);
                if (AudioManager.instance)
                    AudioManager.instance.PlayOneShotSFX(basketSFX[basketsHit]);

                basketsHit++;
            }
        }

        for(int a = 0; a < baskets.Length; a++) {
            if (!baskets[a].hit) {
                return;
            }
        }



        //WIN
        portal.SetActive(true);
        // The base completion is not called, so winSFX plays here once, at the portal's position.
        PuzzleCompleted = true;

        if(AudioManager.instance)
        AudioManager.instance.PlayOneShotSFX(winSFX, 1, portal.transform.position);

    }
}
