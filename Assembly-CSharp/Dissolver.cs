using UnityEngine;

/// <summary>
/// Dissolves its renderer's material over dissolveTime seconds through the shader's dissolve amount,
/// 0 solid and 1 gone. Reverse brings it back the same way.
/// </summary>
public class Dissolver : MonoBehaviour
{
    [SerializeField] Renderer rend;
    [SerializeField] float dissolveTime = 1f;

    float amount;
    int direction;

    private void Awake()
    {
        if (rend == null)
        {
            rend = GetComponent<Renderer>();
        }
    }

    public void Begin()
    {
        direction = 1;
    }

    public void Reverse()
    {
        direction = -1;
    }

    private void Update()
    {
        if (direction == 0)
        {
            return;
        }

        amount = Mathf.Clamp01(amount + direction * Time.deltaTime / dissolveTime);
        rend.material.SetFloat("_Dissolve", amount);

        if (amount == 0 || amount == 1)
        {
            direction = 0;
        }
    }
}
