/*
 * Totem that tracks the total weight placed on it against weightReq and shows either the amount
 * still needed or a completed message in weightText. Each physics step it compares Weight with
 * weightReq. It tweens itself down by yDist once the requirement is met and back up when the
 * weight drops below it. The moving flag, cleared by the tween's completion callback, stops a new
 * move from starting mid-tween. Rocks change Weight through the property, so the text stays in
 * step.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class TD_Totem : MonoBehaviour
{
    public int weightReq;
    string weightString = "Weight Required\n";
    string completeString = "Totem Completed";
    int weight;
    public int Weight
    {
        get
        {
            return weight;
        }
        set
        {
            weight = value;
            // Example: weightReq 10 and weight 7 shows the prefix followed by 3; at a weight of 10
            // or more the completed text shows instead.
            if((weightReq - weight) > 0)
            {
                weightText.text = weightString + (weightReq - weight);
            }
            else
            {
                weightText.text = completeString;
            }
        }
    }

    public float yDist;

    public bool completed;

    public TMP_Text weightText;

    public float dropTime;

    [SerializeField]
    AudioClip sfx;

    bool moving;

    private void Start()
    {
        // Going through the setter fills in the text at startup with the full requirement.
        Weight = 0;
    }

    protected virtual void FixedUpdate()
    {
        // Weight changes made during a tween wait until it ends; the next step then lowers or
        // raises the totem as needed.
        if(Weight >= weightReq && !completed && !moving)
        {
            LowerTotem();
            completed = true;
        }
        else if(Weight < weightReq && completed && !moving)
        {
            completed = false;
            RaiseTotem();
        }
    }

    protected virtual void LowerTotem()
    {
        moving = true;

        if (AudioManager.instance)
        {
            AudioManager.instance.PlayOneShotSFX(sfx, 1, transform.position);
        }

        transform.DOMoveY(transform.position.y - yDist, dropTime).OnComplete(NoLongerMoving);
    }

    protected virtual void RaiseTotem()
    {
        moving = true;
        if (AudioManager.instance)
        {
            AudioManager.instance.PlayOneShotSFX(sfx, 1, transform.position);
        }
        transform.DOMoveY(transform.position.y + yDist, dropTime).OnComplete(NoLongerMoving);
    }

    private void NoLongerMoving()
    {
        moving = false;
    }
}
