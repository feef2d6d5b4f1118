/*
 * Draws a translucent cube gizmo in the editor at this object's position, sized by its local scale
 * and tinted with zoneColor.
 */
using UnityEngine;
 
public class DrawSolidCube : MonoBehaviour
{
    public Color zoneColor = new Color(1f, 0f, 0f, 0.5f);
 	
    void OnDrawGizmos()
    {
        Gizmos.color = zoneColor;
        Gizmos.DrawCube(transform.position, new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z));
    }
}
