using System.Globalization;

public class FenvotroUtils
{
	// Counts, prices and percents on labels: thousands separated by commas, at most two decimals ("12,345", "7.5").
	public static string ConvertNumberToString(double number)
	{
		return number.ToString("#,0.##", CultureInfo.InvariantCulture);
	}
}
