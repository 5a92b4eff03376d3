using System;

namespace drataVio.models.types
{
	/// <summary>
	/// An amount of each resource: money and the four outpost wares.
	/// </summary>
	public sealed class Ware
	{
		public int money;
		public int amber;
		public int iron;
		public int cloth;
		public int silver;

		/// <summary>
		/// By resource name; an unknown name throws.
		/// </summary>
		public int this[string resource]
		{
			get
			{
				switch (resource)
				{
					case "money": return money;
					case "amber": return amber;
					case "iron": return iron;
					case "cloth": return cloth;
					case "silver": return silver;
					default: throw new ArgumentException("resource = " + resource);
				}
			}
		}

		/// <summary>
		/// Each resource times n, e.g. the cost of n units.
		/// </summary>
		public static Ware operator *(Ware w, int n)
		{
			return new Ware { money = w.money * n, amber = w.amber * n, iron = w.iron * n, cloth = w.cloth * n, silver = w.silver * n };
		}
	}
}
