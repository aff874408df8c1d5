/*
 * Keeps a set of inactive objects, created once from randomly chosen prefabs. SpawnItem activates
 * the first inactive one at a given position.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    [SerializeField]
    protected int itemCount;
    [SerializeField]
    protected List<GameObject> items = new List<GameObject>();
    [SerializeField]
    protected GameObject[] prefabs;

    private GameObject tmpItem;

    void Start ()
    {
        // Items already assigned in the Inspector make the pool skip creating any.
        if(items.Count == 0)
        {
            int itemType;
            for (int i = 0; i < itemCount; i++)
            {
                // The integer Random.Range excludes its upper bound, so indices run from 0 to
                // prefabs.Length - 1.
                itemType = Random.Range(0, prefabs.Length);
                tmpItem = GameObject.Instantiate(prefabs[itemType], transform);
                items.Add(tmpItem);
                tmpItem.SetActive(false);
            }
        }      
    }

    public GameObject SpawnItem(Vector3 location)
    {
        for(int i = 0; i < items.Count; i++)
        {
            if(!items[i].activeSelf)
            {
                items[i].SetActive(true);
                items[i].transform.position = location;
                return items[i];
            }
        }

        // Null means every pooled item is active, so callers must handle it.
        return null;
    }
}
