/*
 * Animates the trailer's three walls between open and closed and reports how many pallets sit on
 * the bed. OpenClose sets flags that FixedUpdate follows, easing each wall's local z angle toward
 * its target. LateUpdate counts pallet-tagged objects inside the trigger's bounds into
 * vehicle.main.loaded_pallets. In multiplayer, SpawnLoadMP and DespawnLoadMP create or remove a
 * load and set load_state.
 */
using UnityEngine;

public class FlatBedTrailer : MonoBehaviour
{
	public Vehicle vehicle;

	// Wall parts:
	public Transform wall_left;
	public Transform wall_right;
	public Transform wall_back;

	// Open-Close switch:
	private bool is_closed;
	private bool close = false;
	private bool open = false;

    public BoxCollider inside_trigger_col;
    private float last_update_check = 0.0f;

    private GameObject[] objs_to_check;

    public Transform load_spawn_mp;
    private GameObject load_mp;

    public int load_state = 0;

	void Start ()
	{
        objs_to_check = GameObject.FindGameObjectsWithTag("pallet");
	}

    void LateUpdate()
    {
        if (Time.time - last_update_check > 3.0f)
        {
            int n = 0;
            for (int i = 0; i < objs_to_check.Length; i++)
            {
                // The test uses the collider's world-space axis-aligned box and only each pallet's
                // pivot point; destroyed pallets fail the null check and are skipped.
                if (objs_to_check[i] != null && inside_trigger_col.bounds.Contains (objs_to_check[i].transform.position))
                {
                    n++;
                }
            }
			vehicle.main.loaded_pallets = n;
        }
    }

	public void OpenClose ()
	{
		if (is_closed) {
			Open ();
		} else {
			Close ();
		}	
	}

	public void Close ()
	{
		close = true;
		open = false;
		is_closed = true;
	}

	public void Open ()
	{
		open = true;
		close = false;
		is_closed = false;
	}

	/// <summary>
	/// Each physics step moves a wall a deltaTime fraction of its remaining angle, about 2% at a
	/// 0.02 s step, so walls approach their targets gradually. Closing aims back, left and right at
	/// -179, 1 and -1 degrees; opening aims them at -1, 179 and -179.
	/// </summary>
	void FixedUpdate ()
	{
		if (close) {
			wall_back.localEulerAngles = new Vector3 (wall_back.localEulerAngles.x, wall_back.localEulerAngles.y, Mathf.LerpAngle (wall_back.localEulerAngles.z, -179.0f, Time.deltaTime * 1.0f));
			wall_left.localEulerAngles = new Vector3 (wall_left.localEulerAngles.x, wall_left.localEulerAngles.y, Mathf.Lerp (wall_left.localEulerAngles.z, 1.0f, Time.deltaTime * 1.0f));
			wall_right.localEulerAngles = new Vector3 (wall_right.localEulerAngles.x, wall_right.localEulerAngles.y, Mathf.LerpAngle (wall_right.localEulerAngles.z, -1.0f, Time.deltaTime * 1.0f));
		} else if (open) {
			wall_back.localEulerAngles = new Vector3 (wall_back.localEulerAngles.x, wall_back.localEulerAngles.y, Mathf.LerpAngle (wall_back.localEulerAngles.z, -1.0f, Time.deltaTime * 1.0f));
			wall_left.localEulerAngles = new Vector3 (wall_left.localEulerAngles.x, wall_left.localEulerAngles.y, Mathf.LerpAngle (wall_left.localEulerAngles.z, 179.0f, Time.deltaTime * 1.0f));
			wall_right.localEulerAngles = new Vector3 (wall_right.localEulerAngles.x, wall_right.localEulerAngles.y, Mathf.LerpAngle (wall_right.localEulerAngles.z, -179.0f, Time.deltaTime * 1.0f));
		}
	}

    #region Multiplayer
    
    // Load related:
    public void SpawnLoadMP()
    {
        if (load_mp != null)
        {
            Destroy(load_mp);
        }
        vehicle.StopMe();
        load_mp = (GameObject)GameObject.Instantiate(Resources.Load("load_mp"),
            load_spawn_mp.position,
            load_spawn_mp.rotation);
        // Rescans pallets so the newly spawned load is included in the count.
        objs_to_check = GameObject.FindGameObjectsWithTag("pallet");
        load_state = 1;
    }
    public void DespawnLoadMP()
    {
        if (load_mp != null)
        {
            Destroy(load_mp);
        }
        load_state = 0;
    }
    #endregion
}
