using UnityEngine;
using Xunit;

public class EngineTest : GameTest
{
	[Fact]
	public void Wipers_and_hanging_run_over_frames()
	{
		Engine.RegisterScene("pieces", () => { });
		Engine.LoadScene("pieces");
		Hanging hanging = new GameObject("sign").AddComponent<Hanging>();
		hanging.hang = true;
		Engine.Run(1f);
		float first = Mathf.DeltaAngle(0f, hanging.transform.localEulerAngles.z);
		Assert.InRange(first, -25f, 25f);
	}
}
