/// <summary>
/// Cargo types as CargoHolder.AddCargo takes them: 1 to CargoManager.TotalCargos() are real
/// containers, so "no" cargo is refused and the holder stays empty.
/// </summary>
public static class CargoType
{
	public const int no = 0;
}
