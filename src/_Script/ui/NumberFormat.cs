/// <summary>
/// Numbers for labels
/// </summary>
public class NumberFormat
{
	/// <summary>
	/// the value with leading zeros to so many digits: MakeDigits(7, 2) is "07"
	/// </summary>
	public static string MakeDigits(int value, int digits)
	{
		return value.ToString().PadLeft(digits, '0');
	}
}
