/*
 * Swaps placeholder objects for prefab instances once, from the first LateUpdate. Each transform
 * in this hierarchy, this one included, whose name matches a prefab in MainLoader's list gets
 * replaced. The new instance takes the placeholder's parent, position, rotation, local scale and
 * name, and the placeholder is destroyed.
 */
using UnityEngine;
using System.Collections;

public class FastLoader : MonoBehaviour
{

    public MainLoader mainLoader;

    private bool doneOnce = false;
    void Awake()
    {
        mainLoader = GameObject.Find("MainLoader").GetComponent<MainLoader>();
    }

    void LateUpdate()
    {
        if (!doneOnce)
        {
            doneOnce = true;
            StartCoroutine(Load());
        }
    }
    IEnumerator Load()
    {
        Transform[] allChildren = this.gameObject.GetComponentsInChildren<Transform>();

        foreach (Transform child in allChildren)
        {
            // Children of an already destroyed placeholder are still in the array but compare
            // equal to null after DestroyImmediate, so they are skipped.
            if (child != null)
            {
                if (IsAPrefab(child.gameObject.name))
                {
                    GameObject replacement = GameObject.Instantiate(mainLoader.prefabs[GetIndexByName(child.gameObject.name)],
                        child.position, child.rotation);
                    replacement.transform.parent = child.parent;
                    replacement.transform.localScale = child.localScale;
                    replacement.name = child.gameObject.name;
                    GameObject.DestroyImmediate(child.gameObject);
                }
            }

        }
        yield return null;
    }

    Transform[] GetAllChildren(Transform t)
    {
        Transform[] t1 = new Transform[t.childCount];
        int i = 0;

        foreach (Transform t2 in t)
        {
            t1[i++] = t2;
        }
        return t1;
    }
    private bool IsAPrefab(string n)
    {
        bool isAPrefab = false;
        int i = 0;

        while (i < mainLoader.prefabs.Count && !isAPrefab)
        {
            if (mainLoader.prefabs[i].name == n)
            {
                isAPrefab = true;
            }
            i++;
        }
        return isAPrefab;
    }

    /// <summary>
    /// Returns the last matching index, or 0 when nothing matches, so callers check IsAPrefab
    /// first.
    /// </summary>
    private int GetIndexByName(string n)
    {
        int id = 0;
        for (int i = 0; i < mainLoader.prefabs.Count; i++)
        {
            if (mainLoader.prefabs[i].name == n)
            {
                id = i;
            }
        }
        return id;
    }
}
