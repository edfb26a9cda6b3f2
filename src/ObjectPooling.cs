using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of particle objects: GenerateNext takes the next free one (growing the pool from prefab
/// when none is free), places it, and takes it back after its life time.
/// </summary>
public class ObjectPooling : MonoBehaviour
{
    public GameObject prefab;
    public List<GameObject> pool;

    public GameObject GenerateNext(Vector3 position, Quaternion rotation, Transform parent, float lifeTime)
    {
        GameObject next = pool.Find(item => item != null && !item.activeSelf);
        if (next == null)
        {
            next = Instantiate(prefab, transform);
            pool.Add(next);
        }
        next.transform.SetParent(parent);
        next.transform.position = position;
        next.transform.rotation = rotation;
        next.SetActive(true);
        StartCoroutine(ReturnToPool(next, lifeTime));
        return next;
    }

    IEnumerator ReturnToPool(GameObject item, float lifeTime)
    {
        yield return new WaitForSeconds(lifeTime);
        item.SetActive(false);
        item.transform.SetParent(transform);
    }
}
