/// <summary>
/// One shader property of a boss part's fade-in, set in the Inspector list `values`. The part's Go()
/// drives the float property named `keyword` from `factor` down to 0.
/// </summary>
[System.Serializable]
public class ShaderValue
{
	public string keyword;
	public float factor;
}
