/*
 * Pools inactive Ball instances as children of this object. Awake pre-creates NumberOfItemsToSpawn
 * balls, RetrieveItem hands one out active and detached, and PutItemBack returns it inactive and
 * reparented.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SimpleObjectPool : Singleton<SimpleObjectPool>
{
    public Ball PrefabToInstantiate;
    public int NumberOfItemsToSpawn;
    public int NumberOfItemsShortage;

    private Ball cacheObject;
    private List<Ball> instantiatedObjects = new List<Ball>();
    protected override void Awake()
    {
        base.Awake();
        InstantiateBulk(NumberOfItemsToSpawn);
    }

    private void InstantiateBulk(int number)
    {
        for (int i = 0; i < number; i++)
        {
            Ball spawned = Instantiate(PrefabToInstantiate, transform);
            spawned.gameObject.SetActive(false);
            instantiatedObjects.Add(spawned);
        }
    }

    public Ball RetrieveItem()
    {
        if (instantiatedObjects.Count == 0)
        {
            Debug.Log("Had to supplement item pool");
            // An empty pool grows by NumberOfItemsShortage before the first item is taken.
            InstantiateBulk(NumberOfItemsShortage);
        }

        cacheObject = instantiatedObjects.FirstOrDefault();
        cacheObject.gameObject.SetActive(true);
        cacheObject.transform.parent = null;

        instantiatedObjects.Remove(cacheObject);
        return cacheObject;
    }

    public void PutItemBack(Ball item)
    {
        item.transform.parent = transform;
        item.gameObject.SetActive(false);

        // Re-enables simulation and the collider, so a ball returned with either switched off is
        // usable the next time it is retrieved.
        item.Rigid.simulated = true;
        item.Collider.enabled = true;

        instantiatedObjects.Add(item);
    }
}
