/*
 * Hides every Renderer on theObject and its children while any collider is inside this object's
 * trigger, and shows them again when one exits.
 */
using UnityEngine;

public class DisableObjects : MonoBehaviour
{
    public GameObject theObject;

    Renderer[] renders;

    /// <summary>
    /// The renderers are gathered once here, so renderers added later are not toggled.
    /// </summary>
    void Start()
    {
        Component[] comp = theObject.transform.GetComponentsInChildren(typeof(Renderer));
        renders = new Renderer[comp.Length];
        for (int i = 0; i < comp.Length; i++)
        {
            renders[i] = comp[i] as Renderer;
        }
        if (renders == null)
            renders = new Renderer[0];
    }

    void OnTriggerEnter()
    {
        foreach (Renderer r in renders)
        {
            r.enabled = false;
        }
    }

    void OnTriggerExit()
    {
        foreach (Renderer r in renders)
        {
            r.enabled = true;
        }
    }
}
