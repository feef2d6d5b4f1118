using UnityEngine;

/// <summary>
/// Digs the terrain under its sphere: SubtractNow lowers the heights under it, Smooth softens the
/// hole, SetHeights writes it to the terrain and SetAlphas paints the dug ground texture there.
/// </summary>
public class Deformer : MonoBehaviour
{
	public float radius = 2.0f;
	public float depth = 0.3f;
	public int dug_layer = 1;

	private Terrain terrain;
	private float[,] heights;
	private int heights_x;
	private int heights_y;

	void Start ()
	{
		// The terrain is the map's, loaded beside the level that holds the sphere.
		terrain = Terrain.activeTerrain;
	}

	// Corner and size, in cells of a map of the given resolution, of the square under the sphere.
	private void Area (int resolution, out int x0, out int y0, out int w, out int h)
	{
		TerrainData data = terrain.terrainData;
		Vector3 p = transform.position - terrain.GetPosition ();
		float cx = p.x / data.size.x * (resolution - 1);
		float cy = p.z / data.size.z * (resolution - 1);
		float rx = radius / data.size.x * (resolution - 1);
		float ry = radius / data.size.z * (resolution - 1);
		x0 = Mathf.Clamp (Mathf.FloorToInt (cx - rx), 0, resolution - 1);
		y0 = Mathf.Clamp (Mathf.FloorToInt (cy - ry), 0, resolution - 1);
		w = Mathf.Clamp (Mathf.CeilToInt (cx + rx), 0, resolution - 1) - x0 + 1;
		h = Mathf.Clamp (Mathf.CeilToInt (cy + ry), 0, resolution - 1) - y0 + 1;
	}

	// 1 at the centre of the sphere, falling to 0 at its edge, for cell (x, y) of a map.
	private float Weight (int resolution, int x, int y)
	{
		TerrainData data = terrain.terrainData;
		Vector3 cell = terrain.GetPosition () + new Vector3 (x * data.size.x / (resolution - 1), 0.0f, y * data.size.z / (resolution - 1));
		float d = Vector3.Distance (new Vector3 (cell.x, 0.0f, cell.z), new Vector3 (transform.position.x, 0.0f, transform.position.z));
		return Mathf.Clamp01 (1.0f - d / radius);
	}

	public void SubtractNow ()
	{
		int res = terrain.terrainData.heightmapResolution, w, h;
		Area (res, out heights_x, out heights_y, out w, out h);
		heights = terrain.terrainData.GetHeights (heights_x, heights_y, w, h);
		for (int y = 0; y < h; y++) {
			for (int x = 0; x < w; x++) {
				heights [y, x] -= depth / terrain.terrainData.size.y * Weight (res, heights_x + x, heights_y + y);
			}
		}
	}

	public void Smooth ()
	{
		float[,] smoothed = (float[,])heights.Clone ();
		for (int y = 1; y < heights.GetLength (0) - 1; y++) {
			for (int x = 1; x < heights.GetLength (1) - 1; x++) {
				smoothed [y, x] = (heights [y, x] * 4.0f + heights [y - 1, x] + heights [y + 1, x] + heights [y, x - 1] + heights [y, x + 1]) / 8.0f;
			}
		}
		heights = smoothed;
	}

	public void SetHeights ()
	{
		terrain.terrainData.SetHeights (heights_x, heights_y, heights);
	}

	public void SetAlphas ()
	{
		TerrainData data = terrain.terrainData;
		int res = data.alphamapResolution, x0, y0, w, h;
		Area (res, out x0, out y0, out w, out h);
		float[,,] alphas = data.GetAlphamaps (x0, y0, w, h);
		for (int y = 0; y < h; y++) {
			for (int x = 0; x < w; x++) {
				if (Weight (res, x0 + x, y0 + y) > 0.0f) {
					for (int l = 0; l < data.alphamapLayers; l++) {
						alphas [y, x, l] = l == dug_layer ? 1.0f : 0.0f;
					}
				}
			}
		}
		data.SetAlphamaps (x0, y0, alphas);
	}
}
