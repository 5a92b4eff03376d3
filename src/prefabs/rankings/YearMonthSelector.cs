using System;
using System.Globalization;
using System.Linq;
using drataVio;
using drataVio.core.actions;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.rankings
{
	/// <summary>
	/// A dropdown of the months ("yyyy-MM" from the server, shown as month and year).
	/// </summary>
	public class YearMonthSelector : MonoBehaviour
	{
		public Dropdown dropdown;

		public void SetCallback(Action<int> callback)
		{
			dropdown.onValueChanged.RemoveAllListeners();
			dropdown.onValueChanged.AddListener(i => callback(i));
		}

		public void SetData(string[] yearMonths)
		{
			dropdown.options = yearMonths.Select(ym => new Dropdown.OptionData(
				DateTime.ParseExact(ym, "yyyy-MM", CultureInfo.InvariantCulture).ToString("MMMM yyyy", App.Culture))).ToList();
		}
	}
}
