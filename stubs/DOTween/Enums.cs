// Plain stand-in for DOTween (Demigiant): the path and axis enums the waypoint mover takes.
namespace DG.Tweening
{
	public enum PathMode
	{
		Ignore,
		Full3D,
		TopDown2D,
		Sidescroller2D
	}

	public enum PathType
	{
		Linear,
		CatmullRom
	}

	public enum AxisConstraint
	{
		None = 0,
		X = 2,
		Y = 4,
		Z = 8,
		W = 16
	}
}
