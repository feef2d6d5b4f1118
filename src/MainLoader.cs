using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the prefabs FastLoader puts in place of the placeholders named like them.
/// </summary>
public class MainLoader : MonoBehaviour
{
	public List<GameObject> prefabs;
}
