/// <summary>
/// The game's physics layers and their raycast masks.
/// </summary>
public static class LayerEnum
{
	public enum ELayer
	{
		Default = 0,
		Ground = 8,
		Obstacle = 9,
		Cover = 10,
	}

	public static int Bit(ELayer layer)
	{
		return 1 << (int)layer;
	}

	public static int Bits(params ELayer[] layers)
	{
		int mask = 0;
		foreach (ELayer layer in layers)
		{
			mask |= Bit(layer);
		}
		return mask;
	}
}
