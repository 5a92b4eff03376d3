/*
 * Flags that select ranking components; no member is zero, so an empty selection is the unnamed
 * value 0.
 */
using System;

namespace prefabs.rankings
{
	[Flags]
	public enum RankingComponent
	{
		Navigation = 1,
		Details = 2,
		Preview = 4,
		Description = 8,
		YearMonthSelector = 16
	}
}
