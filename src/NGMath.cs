/// <summary>
/// Equal holds when a and b differ by at most tolerance, the bound itself included.
/// </summary>
public class NGMath {

	public static bool Equal(float a, float b, float tolerance)
	{
		return System.Math.Abs(a - b) <= tolerance;
	}
}
