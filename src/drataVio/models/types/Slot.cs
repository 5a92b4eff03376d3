namespace drataVio.models.types
{
	/// <summary>
	/// The parts of an avatar; the value is the part's index in an avatar string.
	/// </summary>
	public enum Slot
	{
		body,
		face,
		dress,
		hair,
		beard,
		helmet,
		eyepatch,
		bracer,
		cape,
		/// <summary>
		/// The logo frame, last in an avatar string; no item has this slot.
		/// </summary>
		frame
	}
}
