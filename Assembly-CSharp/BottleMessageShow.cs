/*
 * Reveals a hidden text object, playing an open sound and starting the scroll dissolve when those
 * are available. Calls made while the text is already active do nothing.
 */
using UnityEngine;

public class BottleMessageShow : MonoBehaviour
{
    [SerializeField] GameObject text;

    [SerializeField] AudioClip openBottleSFX;
    [SerializeField] Dissolver scrollDissolver;

    public void ShowText()
    {
        if (text.activeSelf == false)
        {
            text.SetActive(true);

            if (AudioManager.instance)
            {
                AudioManager.instance.PlayOneShotSFX(openBottleSFX, 1, transform.position);
            }

            if (scrollDissolver)
            {
                scrollDissolver.Begin();
            }
        }
    }
}
