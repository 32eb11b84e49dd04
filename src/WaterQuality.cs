/// <summary>
/// Quality levels ordered so higher numeric values mean higher quality.
/// </summary>
public enum WaterQuality
{
	High = 2,
	Medium = 1,
	Low = 0,
}
