using System.Collections.Generic;
using System.Text;

/// <summary>
/// Reuses StringBuilders: GetPooled gives an empty one, Discard gives it back.
/// </summary>
public static class StringBuilderPool
{
	private static readonly Stack<StringBuilder> s_pool = new Stack<StringBuilder>();

	public static StringBuilder GetPooled()
	{
		return s_pool.Count > 0 ? s_pool.Pop() : new StringBuilder();
	}

	public static void Discard(StringBuilder builder)
	{
		builder.Length = 0;
		s_pool.Push(builder);
	}
}
