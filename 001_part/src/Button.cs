/// <summary>
/// Indices into Buttons.fireButton. Slot 2 is not used; the look-behind slot is read by
/// ShipControl as index 3 and fires the rear cannons.
/// </summary>
public enum Button
{
	PRIMARY = 0,
	SECONDARY = 1,
	LOOK_BEHIND = 3
}
